using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ParticleSystem twin of SpriteParticleManager: one shared instance per effect name
/// (Resources "Prefabs/Particles/" + name), readied inactive, then played or burst where asked.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    Dictionary<string, ParticleSystem> particleTable;

    private static ParticleManager sInstance;

    public static ParticleManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject obj = new GameObject("_ParticleManager");
                sInstance = obj.AddComponent<ParticleManager>();
                DontDestroyOnLoad(obj);
            }

            return sInstance;
        }
        private set
        {

        }
    }

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (sInstance != this)
                Destroy(gameObject);
        }

        particleTable = new Dictionary<string, ParticleSystem>();
    }

    /// <summary>
    /// Readies the effect once, inactive under the manager. One that went away with the scene it
    /// was parented into (ParticlePlay with a parent) is readied again.
    /// </summary>
    public ParticleSystem ReadyParticle(string name)
    {
        if (particleTable.ContainsKey(name))
        {
            if (particleTable[name] != null)
                return particleTable[name];
            particleTable.Remove(name);
        }

        GameObject prefab = Resources.Load("Prefabs/Particles/" + name) as GameObject;
        if (prefab == null) return null;

        GameObject obj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        ParticleSystem ps = obj.GetComponent<ParticleSystem>();
        if (ps == null) return null;

        obj.transform.SetParent(transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.SetActive(false);
        particleTable.Add(name, ps);

        return ps;
    }

    //<---- ParticleBurst
    // Emits num particles at once where asked.
    public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            ParticleSystem ps = particleTable[name];
            if (!ps.gameObject.activeSelf) ps.gameObject.SetActive(true);
            ps.transform.position = pos;
            ps.transform.rotation = rot;
            ps.transform.localScale = scale;
            ps.Emit(num);
        }
    }
    public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, Vector3 scale, Color color)
    {
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            ParticleSystem ps = particleTable[name];
            if (!ps.gameObject.activeSelf) ps.gameObject.SetActive(true);
            ps.transform.position = pos;
            ps.transform.rotation = rot;
            ps.transform.localScale = scale;
            // The colour stays on the shared instance for later bursts.
            ParticleSystem.MainModule main = ps.main;
            main.startColor = color;
            ps.Emit(num);
        }
    }
    //<---- ParticleBurst

    //<---- ParticlePlay
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            ParticleSystem ps = particleTable[name];
            if (!ps.gameObject.activeSelf) ps.gameObject.SetActive(true);
            ps.transform.position = pos;
            ps.transform.rotation = rot;
            ps.transform.localScale = scale;
            ps.Play();
        }
    }
    // The effect stays under this parent afterwards and follows it.
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale, Transform parent)
    {
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            ParticleSystem ps = particleTable[name];
            if (!ps.gameObject.activeSelf) ps.gameObject.SetActive(true);
            ps.transform.SetParent(parent, true);
            ps.transform.position = pos;
            ps.transform.rotation = rot;
            ps.transform.localScale = scale;
            ps.Play();
        }
    }
    //<---- ParticlePlay

    //<---- ParticleStop
    public void ParticleStop(string name)
    {
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            ParticleSystem ps = particleTable[name];
            ps.Stop();
        }
    }
    //<---- ParticleStop
}
