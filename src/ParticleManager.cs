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
    /// Readies the effect once, inactive under the manager; again when the one parented away
    /// (ParticlePlay with a parent) went with its scene.
    /// </summary>
    public void ReadyParticle(string name)
    {
        if (particleTable.ContainsKey(name) && particleTable[name] != null) return;

        GameObject prefab = Resources.Load("Prefabs/Particles/" + name) as GameObject;
        GameObject obj = Instantiate(prefab, transform);
        obj.SetActive(false);
        particleTable[name] = obj.GetComponent<ParticleSystem>();
    }

    // Shows the effect with the given pose.
    ParticleSystem Place(string name, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        ParticleSystem ps = particleTable[name];
        if (!ps.gameObject.activeSelf) ps.gameObject.SetActive(true);
        ps.transform.position = pos;
        ps.transform.rotation = rot;
        ps.transform.localScale = scale;
        return ps;
    }

    //<---- ParticleBurst
    // Emits num particles at once where asked.
    public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        Place(name, pos, rot, scale).Emit(num);
    }
    // The colour stays on the shared instance for later bursts.
    public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, Vector3 scale, Color color)
    {
        ParticleSystem.MainModule main = particleTable[name].main;
        main.startColor = color;
        ParticleBurst(name, num, pos, rot, scale);
    }
    //<---- ParticleBurst

    //<---- ParticlePlay
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        Place(name, pos, rot, scale).Play();
    }
    // The effect stays under this parent afterwards and follows it.
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale, Transform parent)
    {
        particleTable[name].transform.SetParent(parent, true);
        ParticlePlay(name, pos, rot, scale);
    }
    //<---- ParticlePlay

    //<---- ParticleStop
    public void ParticleStop(string name)
    {
        particleTable[name].Stop();
    }
    //<---- ParticleStop
}
