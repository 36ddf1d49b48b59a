/*
 * Plays pooled visual effects at a position and returns them to the pool after a delay. The static
 * Instance is set in Awake.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour 
{
    public static EffectManager Instance;

    public ParticleSpitter particleSpitter;

    private void Awake()
    {
        Instance = this;
    }  

    public void PlayOneShotEffect(string bundleName, Vector3 position, float despawnTime)
    {
        GameObject eff = ObjectManager.Instance.GetBundleEffect(bundleName, false);
        eff.transform.position = position;
        eff.SetActive(true);

        LeanTween.delayedCall(despawnTime, ()=>{
            ObjectManager.Instance.ReturnBundleEffect(eff);
        });
    }
}
