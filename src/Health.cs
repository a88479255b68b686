/*
 * Health stat that takes damage, kills and revives its animal. Death and revival flip the
 * animator's dead flag, switch every ability of the animal off or on with this component as the
 * deactivator key, and change its physics. For the player, hits also flash a screen fader and may
 * kill an ally, while a dying companion updates the saved ally or child counts.
 */
using UnityEngine;
using System.Collections;

public class Health : StatAbility
{
    private Coroutine damageFadeCoroutine;
    private GetAllysAbility getAllysAbility;
    
    public AudioClip attackedSound;
    
    public float lastDamage;    

    protected override void Start()
    {
        base.Start();
        getAllysAbility = GetAbility<GetAllysAbility>();
    }

    public void Resurrect()
    {        
        animal.animator.SetBool("dead", false);
        animal.animator.SetTrigger("die");
        
        foreach(Ability ability in animal.abilities)
            ability.RemoveDeactivator(this);

        Rigidbody rigidbody = animal.GetComponent<Rigidbody>();
        // Overwrites all constraints with a rotation lock only.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        UIController.Instance.damageFader.color = new Color(1, 1, 1, 0);

        Value = maxValue;
    }

    public bool ApplyDamage(float damage, bool isAttack)
    {
        // Zero health means the animal is already dead, so Die cannot run twice; the return value
        // is true only on the hit that kills.
        if (Value == 0) return false;
        Value -= damage;
        if (playerAbility)
        {
            // One attack in ten on the player deals 9999 damage to a random ally, if the list
            // yields one.
            if (getAllysAbility != null && isAttack && UnityEngine.Random.value < 0.1f)
            {
                AllyAbility ally = getAllysAbility.allies.RandomItem();
                if (ally != null) ally.GetAbility<Health>().ApplyDamage(9999, true);
            }
            lastDamage = Time.time;

            // Restarting the coroutine makes each new hit begin the flash again at full opacity.
            if (damageFadeCoroutine != null) StopCoroutine(damageFadeCoroutine);
            damageFadeCoroutine = StartCoroutine(DamageFadeCoroutine());
        }
        if (Value <= 0)
        {            
            Die();
            return true;
        }
        // Only attacks that do not kill play the sound.
        if (isAttack) if (animal.audioSource != null) if(attackedSound != null) animal.audioSource.PlayOneShot(attackedSound);
        return false;
    }

    public void Regen(float regen)
    {
        Value += regen;
    }

    void Die()
    {
        animal.animator.SetBool("dead", true);
        animal.animator.SetTrigger("die");

        foreach (Ability ability in animal.abilities)
            ability.AddDeactivator(this);

        Rigidbody rigidbody = animal.GetComponent<Rigidbody>();
        // The impulse scales with distance from the player: 3 units away gives a magnitude of 60.
        rigidbody.AddForce((animal.transform.position - Player.Instance.transform.position) * 20, ForceMode.Impulse);
        rigidbody.useGravity = true;        

        if (playerAbility)
        {
            LANRIDOR.GameManager.Instance.DelayedLose();
        }
        else
        {
            AllyAbility ally = GetAbility<AllyAbility>();
            if (ally != null)
            {
                ChildAbility child = GetAbility<ChildAbility>();                
                if (child != null)
                {
                    // The reduced counts are saved at once under "childsCount" and "alliesCount".
                    child.parent.childsCount--;
                    PlayerPrefs.SetInt("childsCount", child.parent.childsCount);
                }
                if (ally.isAlly)
                {
                    GetAllysAbility getAlly = Player.Instance.GetAbility<GetAllysAbility>();

                    getAlly.allies.Remove(ally);
                    getAlly.alliesCount--;
                    PlayerPrefs.SetInt("alliesCount", getAlly.alliesCount);
                }
            }
        }
    }

    IEnumerator DamageFadeCoroutine()
    {
        float t = Time.time + 0.3f;
        Color fadeColor = Color.white;
        fadeColor.a = 1;
        while (t > Time.time && fadeColor.a > 0)
        {
            // Fades linearly over 0.3 s, so 0.15 s after the hit alpha is 0.5; the final
            // assignment sets 0 whatever the last frame produced.
            float progress = (Time.time - (t - 0.3f)) / 0.3f;
            fadeColor.a = 1 - progress;
            UIController.Instance.damageFader.color = fadeColor;
            yield return 0;
        }
        fadeColor.a = 0;
        UIController.Instance.damageFader.color = fadeColor;
    }
}
