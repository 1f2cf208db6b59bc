/*
 * Makes each placement tile light up on hover. On click, an empty tile opens the shared buy menu,
 * and a tile that already holds a tower hands that tower to the upgrade menu. The static
 * isMenuActive flag lets only one tile open the menu at a time, and menuTile marks which tile the
 * buy buttons act for. A purchase spends money through LevelManager, records the turret type and
 * spawns the matching BuildingManager prefab on the tile.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TileManager : MonoBehaviour
{
    [Header("Refrence")]
    [SerializeField] private SpriteRenderer sr;
    [SerializeField] private Color hover;
    [SerializeField] private GameObject BuyMenu;
    [SerializeField] private Color denied;
    public Button buyFButton;
    public Button buySButton;
    [SerializeField] public Button CancelButton;

    private GameObject tower;
    private GameObject sniper;
    private Color startC;
    /// <summary>
    /// Holds 0 for the 50-cost tower and 1 for the 200-cost sniper, and is passed to UpgradeScript
    /// to pick the upgrade price.
    /// </summary>
    private int TurretType;
    private static bool isMenuActive = false;
    // The tile whose click opened the shared buy menu; only it acts on the buy buttons.
    private static TileManager menuTile;

    private void Start()
    {
        startC = sr.color;

        BuyMenu.SetActive(false);

        buyFButton.onClick.AddListener(OnBuyFiftyClicked);
        buySButton.onClick.AddListener(OnBuySniperClicked);
        CancelButton.onClick.AddListener(OnCancelClicked);


    }


    private void OnMouseEnter()
    {
        sr.color = hover;
    }

    private void OnMouseExit()
    {
        sr.color = startC;
    }

    private void OnCancelClicked()
    {
        // Every tile's listener runs on one cancel click, but each writes the same shared state,
        // so the result matches a single run.
        isMenuActive = false;
        BuyMenu.SetActive(false);
    }

    private void OnMouseDown()
    {
        if(isMenuActive == true)
        {
            return;
        }
       if(tower != null)
        {
            UpgradeScript.main.UpgradeMenu(TurretType, tower);
            return;
        }

        isMenuActive = true;
        menuTile = this;
        BuyMenu.SetActive(true);
    }

    /// <summary>
    /// Every tile adds listeners to the same buy buttons, so one click runs this on each tile; all
    /// but the tile that opened the menu return at once.
    /// </summary>
    private void OnBuyFiftyClicked()
    {
        if(menuTile != this)
        {
            return;
        }
        if(LevelManager.main.Money >= 50)
        {
            LevelManager.main.SpendMoney(50);
            TurretType = 0;
            GameObject towerPrefab = BuildingManager.Main.GetTower(0);
            tower = Instantiate(towerPrefab, transform.position, Quaternion.identity);
            BuyMenu.SetActive(false);
            isMenuActive = false;
            
        }
        else
        {
            // Without enough money the menu just closes, and the tile stays empty and can be
            // clicked again.
            BuyMenu.SetActive(false);
            isMenuActive = false;
        }
    }

    private void OnBuySniperClicked()
    {
        if(menuTile != this)
        {
            return;
        }
        if (LevelManager.main.Money >= 200)
        {
            LevelManager.main.SpendMoney(200);
            TurretType = 1;
            GameObject towerPrefab = BuildingManager.Main.GetTower(1);
            tower = Instantiate(towerPrefab, transform.position, Quaternion.identity);
            BuyMenu.SetActive(false);
            isMenuActive = false;

        }
        else
        {
            BuyMenu.SetActive(false);
            isMenuActive = false;
        }
    }


}
