/*
 * Keeps one persistent manager that caches one SpriteParticle instance per effect name, loaded
 * from Resources under Prefabs/Particles. ReadyParticle or GetParticleSystem must create an entry
 * before the Play and Burst methods do anything with that name. Those methods activate and place
 * the cached instance, and SpriteParticle deactivates itself near the end of its animation.
 * Because each name has a single instance, playing a name that is still showing moves it instead
 * of adding a copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteParticleManager : MonoBehaviour
{
    Dictionary<string, SpriteParticle> particleTable;

    private static SpriteParticleManager sInstance;

    /// <summary>
    /// Creates a persistent manager on first use when none exists. AddComponent runs Awake at once,
    /// which already registers it, so the assignment below sets the same object.
    /// </summary>
    public static SpriteParticleManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject obj = new GameObject("_SpriteParticleManager");
                sInstance = obj.AddComponent<SpriteParticleManager>();
                DontDestroyOnLoad(obj);
            }

            return sInstance;
        }
        private set
        {

        }
    }

    /// <summary>
    /// A manager placed in the scene registers itself if it is the first one, and a later one
    /// destroys its GameObject. The table is built here, so it exists before any Ready or Play
    /// call.
    /// </summary>
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
        else
        {       //Hierachy에 이미 인스턴스가 존재할 때
            if (sInstance != this)
                Destroy(gameObject);
        }

        particleTable = new Dictionary<string, SpriteParticle>();
    }

    /// <summary>
    /// 파티클을 비활성 상태로 미리 준비해 둠
    /// 켜고 끄는건 따로 처리해줘야함
    /// </summary>
    public SpriteParticle ReadyParticle(string name)
    {
        // An effect played under a parent that was destroyed since is made again.
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            return particleTable[name];
        }

        // Returns null and caches nothing when no prefab has this name or the prefab's root has no
        // SpriteParticle.
        GameObject prefab = Resources.Load("Prefabs/Particles/" + name) as GameObject;
        if (prefab == null) return null;

        GameObject obj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        SpriteParticle sp = obj.GetComponent<SpriteParticle>();
        if (sp == null) return null;

        // Placing it under the manager with an identity local transform lets it persist with the
        // manager across scenes. Starting it inactive means nothing plays until a Play or Burst
        // call turns it on.
        obj.transform.SetParent(transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.SetActive(false);
        particleTable[name] = sp;

        return sp;
    }

    /// <summary>
    /// Uses the same lookup and creation as ReadyParticle, but the new instance isn't deactivated.
    /// A cached entry is returned as it is, whether active or not.
    /// </summary>
    public SpriteParticle GetParticleSystem(string name)
    {
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            return particleTable[name];
        }

        GameObject prefab = Resources.Load("Prefabs/Particles/" + name) as GameObject;
        if (prefab == null) return null;

        GameObject obj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        SpriteParticle sp = obj.GetComponent<SpriteParticle>();
        if (sp == null) return null;

        obj.transform.SetParent(transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        particleTable[name] = sp;

        return sp;
    }

    //<---- ParticleBurst
    public void ParticleBurst(string name, int num)
    {
        // Names not yet in the table are ignored. If the instance is already active it is only
        // moved, and its animation doesn't restart, because OnEnable runs only on the change from
        // inactive to active.
        if (particleTable.ContainsKey(name))
        {
            SpriteParticle sp = particleTable[name];
            if (!sp.gameObject.activeSelf) sp.gameObject.SetActive(true);
            // Only the scale is reset; position and rotation stay where they were last set.
            sp.transform.localScale = Vector3.one;
        }
    }
    public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        if (particleTable.ContainsKey(name))
        {
            SpriteParticle sp = particleTable[name];
            if (!sp.gameObject.activeSelf) sp.gameObject.SetActive(true);
            sp.transform.position = pos;
            sp.transform.rotation = rot;
            sp.transform.localScale = scale;
        }
    }
    //<---- ParticleBurst

    //<---- ParticlePlay
    public void ParticlePlay(string name)
    {
        if (particleTable.ContainsKey(name))
        {
            SpriteParticle sp = particleTable[name];
            if (!sp.gameObject.activeSelf) sp.gameObject.SetActive(true);
            sp.transform.localScale = Vector3.one;
            // Resetting to white keeps a tint from an earlier colored play off this shared
            // instance.
            sp.SetColor(Color.white);
        }
    }
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        if (particleTable.ContainsKey(name))
        {
            SpriteParticle sp = particleTable[name];
            if (!sp.gameObject.activeSelf) sp.gameObject.SetActive(true);
            sp.transform.position = pos;
            sp.transform.rotation = rot;
            sp.transform.localScale = scale;
            sp.SetColor(Color.white);
        }
    }
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale, Color color)
    {
        if (particleTable.ContainsKey(name))
        {
            SpriteParticle sp = particleTable[name];
            if (!sp.gameObject.activeSelf) sp.gameObject.SetActive(true);
            sp.transform.position = pos;
            sp.transform.rotation = rot;
            sp.transform.localScale = scale;
            sp.SetColor(color);
        }
    }
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale, Transform parent)
    {
        if (particleTable.ContainsKey(name))
        {
            SpriteParticle sp = particleTable[name];
            if (!sp.gameObject.activeSelf) sp.gameObject.SetActive(true);
            // Keeping the world pose is overwritten by the next lines; the effect stays under this
            // parent afterwards and is not moved back under the manager, so it goes when the parent
            // does, and ReadyParticle makes it again.
            sp.transform.SetParent(parent, true);
            sp.transform.position = pos;
            sp.transform.rotation = rot;
            sp.transform.localScale = scale;
            sp.SetColor(Color.white);
        }
    }
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale, Transform parent, Color color)
    {
        if (particleTable.ContainsKey(name))
        {
            SpriteParticle sp = particleTable[name];
            if (!sp.gameObject.activeSelf) sp.gameObject.SetActive(true);
            // Reparents the same way as the overload above, so this instance also stays under the
            // given parent.
            sp.transform.SetParent(parent, true);
            sp.transform.position = pos;
            sp.transform.rotation = rot;
            sp.transform.localScale = scale;
            sp.SetColor(color);
        }
    }
    //<---- ParticlePlay
    //<---- ParticleStop
    public void ParticleStop(string name)
    {
        if (particleTable.ContainsKey(name))
        {
            SpriteParticle sp = particleTable[name];
            // Deactivating hides the effect and stops its watching coroutine; the next play
            // re-enables it, and OnEnable starts a new watch.
            if (sp.gameObject.activeSelf) sp.gameObject.SetActive(false);
        }
    }
    //<---- ParticleStop
}
