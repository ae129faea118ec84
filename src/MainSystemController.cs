/*
 * Keeps one scene-wide reference, MainController, to the object that holds every game subsystem,
 * so other scripts reach the cleaning, utility, UI and other controllers through
 * MainSystemController.MainController instead of searching the scene. Each subsystem is a public
 * field filled on this component, and Awake both publishes the static reference and hands itself
 * to the tab menu. Scripts that read MainController from Start or Update can rely on it because
 * Unity runs Awake on active scene objects before any Start.
 */
using AchievementSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainSystemController : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake and never cleared here, so it keeps pointing at the first instance that
    /// woke, even if that object is later destroyed.
    /// </summary>
    public static MainSystemController MainController;
 
    /// <summary>
    /// The Space attributes only add gaps between fields in the Inspector, and HideInInspector
    /// keeps a public field out of the Inspector without changing how code reads it.
    /// </summary>
    [Space(20)]
    [HideInInspector]
    public AnimationController _animationController;
    [Space(20)]
    public GameUIController _gameUIController;
    [Space(20)]
    public InventoryManager _inventoryManager;
    [Space(20)]
    public CraftingSystem _craftingSystem;
    [Space(20)]
    public SoundSystem _SoundSystem;
    [Space(20)]
    public BuildManager _BuildManager;
    [Space(20)]
    public MouseLook _MouseLook;
    [Space(20)]
    public LocalizationManager _LocalizationSystem;
    [Space(20)]
    public UnityEngine.InputSystem.UI.CustomVirtualMouse _CustomVirtualMouse;
    [Space(20)]
    public MultiplayerGameManager _MultiplayerGameManager;
    [Space(20)]
    public UIControllerDEMO _UIControllerDemo;
    [Space(20)]
    public SpawnManager spawnManager;
    [Space(20)]
    public SaveSystem saveSystem;
    [Space(20)]
    [HideInInspector]
    public PickupManager pickupManager;
    [Space(20)]
    public WarehouseController warehouseController;

        [Space(20)][HideInInspector]
    public InteractionController interactionController;
    [Space(20)]
    [HideInInspector]
    public UtilityController utilityController;
    [Space(20)]
    public CustomerManager customerManager;
    [Space(20)]
    public NonCustomerManager nonCustomerManager;
    [Space(20)]
    public BodyGuardManager bodyGuardManager;
    [Space(20)]
    public CarParkingManager carParkingManager;
    [Space(20)]
    public PoliceManager policeManager;
    [Space(20)]
    public FuseBox FuseBox;
    [Space(20)]
    public CleaningController cleaningController;
    [Space(20)]
    public VentilationSystem ventilationSystem;
    [Space(20)]
    public QuestController questController;
    [Space(20)][HideInInspector]
    public CargoManager cargoManager;
    [Space(20)]
    public PropsSystem propsSystem;
    [Space(20)]
    public CafeController cafeController;
    [Space(20)]
    public ReviewSystem reviewSystem;
    [Space(20)]
    public BillController billController;
    [Space(20)]
    public EnvironmentUpgradeSystem environmentUpgradeSystem;
    [Space(20)]
    public CafeSkillsController cafeSkillsController;
    [Space(20)]
    public CharacterSkillsController characterSkillsController;
    [Space(20)]
    public LoanManager loanManager;
    [Space(20)]
    public AchievementController achievementController;
    [Space(20)]
    public TrafficController trafficController;
    [Space(20)]
    public LightManager lightManager;
    [Space(20)]
    public StaffAI.StaffManager StaffManager;


    private void Awake()
    {
        // This runs before the null check, so every instance, including one that does not become
        // MainController, writes itself into the tab menu controller, and the last to wake wins
        // there.
        _gameUIController.tabMenuController._mainController = this;
        // Only the first instance claims the static slot; a later one keeps its fields but is not
        // reachable through MainController.
        if (MainController == null)
        {
            MainController = this;
        }
    }

    public void Initialize()
    {

    }
}
