/*
 * A customer table whose dirt is tracked as a number. GetDirtAmount reports dirtAmount as a
 * percentage of dirtAmountTotal, IncreaseDirt adds 100 units per unit of input, and ResetDirt
 * restores the total. Awake copies the base dirt mask into a new texture and sets it as the
 * material's _DirtMask. Start adds the table to the customer manager's possible interactions, and
 * picking it up removes it.
 */
using UnityEngine;
using HighlightPlus;

public class Table : InteractableItem
{
    public bool isDirty;
    public Transform[] chairPositions;

    [SerializeField] private Texture2D dirtMaskTextureBase;
    [SerializeField] private Texture2D dirtMaskTex;
    [SerializeField] private Texture2D cleanText;
    [SerializeField] private Texture2D dirtBrush;
    [SerializeField] private Material material;
    [SerializeField] private Camera cleaningCam;

    public Renderer GFXRenderer;

    private Texture2D dirtMaskTexture;
    private float dirtAmountTotal;
    public float dirtAmount;

    private Vector2Int lastPaintPixelPosition;
    private Camera cam;

    private bool isCleaning = false;
    private Material mat;
    private void Awake()
    {
        effect = GetComponent<HighlightEffect>();

        cam = Camera.main;
        dirtAmountTotal = 0f;

        // A separate texture, so writes to the mask leave dirtMaskTextureBase unchanged.
        dirtMaskTexture = new Texture2D(dirtMaskTextureBase.width, dirtMaskTextureBase.height);
        dirtMaskTexture.SetPixels(dirtMaskTextureBase.GetPixels());
        dirtMaskTexture.Apply();


        material.SetTexture("_DirtMask", dirtMaskTexture);

        dirtAmountTotal = 1378376f;
        dirtAmount = dirtAmountTotal;
        mat =new Material(material);
        
    }
    void Start()
    {
       MainSystemController.MainController.customerManager.UpdatePossibleInteractions(this, true);
    }

    void Update()
    {
    }

    public override void interactObject()
    {
    }

    public override void pickUpItem()
    {
        if (canPickedUp)
        {
            MainSystemController.MainController.customerManager.UpdatePossibleInteractions(this, false);
            MainSystemController.MainController.pickupManager.PickupItem(this);
            if (stackParent != null)
            {
                stackParent.removeFromStackList(this);
            }
        }
    }
    /// <summary>
    /// For example, dirtAmount equal to the total gives 100, and half of it gives 50.
    /// </summary>
    public float GetDirtAmount() { return ((dirtAmount / dirtAmountTotal) * 100); }
    public void IncreaseDirt(float amount) { dirtAmount += amount * 100; }
    public void ResetDirt() { dirtAmount = dirtAmountTotal; }
}
