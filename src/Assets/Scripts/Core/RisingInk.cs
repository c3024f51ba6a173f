/*
 * Runs a timed ink flood in three phases driven by Update. First, spillDelay counts down and then
 * turns particle emission on. Next, inkCollider grows by 4.7 per second in x and z while riseDelay
 * counts down. Finally, the mesh collider is swapped for the box collider once and the object
 * rises at riseSpeed. In every phase, a set presence flag on the child PlayerTrigger hurts the
 * player once and is then cleared.
 */
using UnityEngine;

public class RisingInk : MonoBehaviour
{
    public float riseDelay;
    public float riseSpeed;
    public GameObject inkCollider;
    public MeshCollider collider1;
    public BoxCollider collider2;
    public bool switchedColliders;
    private PlayerTrigger _trigger;
    public ParticleSystem particleSystem;
    public float spillDelay = 15;

    private void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
        collider1 = inkCollider.GetComponent<MeshCollider>();
        collider2 = inkCollider.GetComponent<BoxCollider>();
        _trigger = GetComponentInChildren<PlayerTrigger>();
        ParticleSystem.EmissionModule emissionModule = particleSystem.emission;
        // Emission stays off until the spill delay ends.
        emissionModule.enabled = false;
    }

    private void Update()
    {
        if (spillDelay > 0)
        {
            spillDelay -= Time.deltaTime;
            if (spillDelay <= 0)
            {
                ParticleSystem.EmissionModule emissionModule = particleSystem.emission;
                emissionModule.enabled = true;
                particleSystem.Play();
            }
        }
        else if (riseDelay > 0)
        {
            riseDelay -= Time.deltaTime;
            // For example, with riseDelay 2 the collider grows about 9.4 units in x and z.
            inkCollider.transform.localScale += Time.deltaTime*new Vector3(4.7f, 0, 4.7f);
        }
        else
        {
            if (!switchedColliders)
            {
                collider1.enabled = false;
                collider2.enabled = true;
                switchedColliders = true;
                // Presence is cleared at the swap, so only a fresh trigger report after it counts.
                _trigger.playerIsPresent = false;
            }
            transform.position = transform.position + new Vector3(0, riseSpeed * Time.deltaTime, 0);
        }
        
        if (_trigger.playerIsPresent)
        {
            // Hurt the player
            Player.instance.Hurt(0.125f, DamageSource.Ink);
            // Because the flag is cleared, each hurt of 0.125 needs the trigger to set it again.
            _trigger.playerIsPresent = false;
        }
    }
}
