/*
 * Shows the upgrade panel for one turret. TileManager calls UpgradeMenu with the turret's type and
 * object, which are stored for the Upgrade button, and the panel shows that type's icon and price.
 * Upgrade charges that price and speeds the turret up, and both Upgrade and Cancel hide the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScript : MonoBehaviour
{
    [Header("Refs")]
    [SerializeField] private GameObject UpMenu;
    [SerializeField] public Button UpgradeBut;
    [SerializeField] public Button CancelButton;
    [SerializeField] private TMP_Text Cost;
    [SerializeField] public GameObject fifty;
    [SerializeField] public GameObject sniper;

    private int turretType;
    private GameObject turret;
    private bool isMenuActive = false;
    public static UpgradeScript main;

    private void Awake()
    {
        main = this;
    }

    private void Start()
    {
        fifty.SetActive(false);
        sniper.SetActive(false);
        UpMenu.SetActive(false);

        UpgradeBut.onClick.AddListener(OnUpgradeClicked);
        CancelButton.onClick.AddListener(OnCancelClicked);
    }

    public void UpgradeMenu(int TurretType, GameObject Turret)
    {
        turretType = TurretType;
        turret = Turret;
        // The cost is the turret's own price, as TileManager charges it.
        if(turretType == 0)
        {
            fifty.SetActive(true);
            sniper.SetActive(false);
            Cost.SetText("$50", true);
        }
        else
        {
            // Any type other than 0 is shown and charged as the sniper, here and in
            // OnUpgradeClicked.
            sniper.SetActive(true);
            fifty.SetActive(false);
            Cost.SetText("$200", true);
        }
        isMenuActive = true;
        UpMenu.SetActive(true);
    }

    private void OnCancelClicked()
    {
        isMenuActive = false;
        fifty.SetActive(false);
        sniper.SetActive(false);
        UpMenu.SetActive(false);
    }

    /// <summary>
    /// A paid upgrade makes the turret fire twice as often; paid or not, the menu closes.
    /// </summary>
    public void OnUpgradeClicked()
    {
        if(turretType == 0)
        {
            // SpendMoney both checks and deducts, so a failed charge leaves the money and the
            // turret unchanged. The price never rises, so each paid upgrade halves the interval
            // again: 1 s, then 0.5 s, then 0.25 s.
            if(LevelManager.main.SpendMoney(50))
            {
                turret.GetComponent<TurretScript>().Upgrade();
            }
        }
        else
        {
            if(LevelManager.main.SpendMoney(200))
            {
                turret.GetComponent<TurretScript>().Upgrade();
            }
        }
        OnCancelClicked();
    }



}
