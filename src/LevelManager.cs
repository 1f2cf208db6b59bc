/*
 * Keeps the player's lives and money in a scene-wide instance, set in Awake, and writes each
 * change to its TMP labels. Other scripts reach the path, the start point and the wave label
 * through this instance.
 */
using TMPro;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager main;
    public Transform startPoint;
    public Transform[] path;

    [Header("Attrabutes")]
    [SerializeField]public int health = 5;
    [SerializeField]public int Money = 0;
    [SerializeField]public TMP_Text LabelCurrency;
    [SerializeField] private TMP_Text LabelHealth;
    [SerializeField] public TMP_Text WaveNum;

    private void Awake()
    {
        main = this;
    }

    private void Start()
    {
        // Money starts at 100 here, overriding any value set in the Inspector.
        Money = 100;
        LabelCurrency.SetText("$" + Money.ToString(), true);
        LabelHealth.SetText(health.ToString(), true);
    }
    public void InceaseMoney(int amount)
    {
        Money = Money + amount;
        LabelCurrency.SetText("$" + Money.ToString(), true);
    }

    public void TakeDamage()
    {
        if (health <= 0)
        {
            Debug.Log("Your Dead");
            return;
        }
        else
        {
            health--;
            LabelHealth.SetText(health.ToString(), true);
        }
    }

    /// <summary>
    /// Charges only when the player can afford it and reports the result: with 40 money, spending
    /// 50 returns false and leaves money at 40.
    /// </summary>
    public bool SpendMoney(int amount)
    {
        if(amount <= Money)
        {
            Money -= amount;
            LabelCurrency.SetText("$" + Money.ToString(), true);
            return true;
        }
        else
        {
            return false;
        }        
    }
}
