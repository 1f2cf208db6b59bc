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

    /// <summary>
    /// Any type other than 0 shows the sniper panel.
    /// </summary>
    public void UpgradeMenu(int TurretType)
    {
        turretType = TurretType;
        if(turretType == 0)
        {
            fifty.SetActive(true);
        }
        else
        {
            sniper.SetActive(true);
        }
        // Opening for another type does not hide a panel left visible earlier, since only Cancel
        // hides both.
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

    public void OnUpgradeClicked()
    {
        if(turretType == 0)
        {
            
        }
        else
        {
            
        }
    }



}
