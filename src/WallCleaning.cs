/*
 * Gives a wall its own copy of a dirt material and treats it as painted once its remaining dirt
 * falls to 80 percent or less. Awake copies the base mask into a new texture on the shared
 * material, creates the per-object material, and schedules Initialize two seconds later to apply
 * the painted flag. Update then swaps in the clean texture, once.
 */
using UnityEngine;
using HighlightPlus;

public class WallCleaning : MonoBehaviour
{
    protected HighlightEffect effect;

    [SerializeField] private Texture2D dirtMaskTextureBase;
    [SerializeField] private Texture2D dirtMaskTex;
    [SerializeField] private Texture2D cleanText;
    [SerializeField] private Texture2D dirtBrush;
    [SerializeField] private Material material;

    private Camera cam;
    private Transform paintBrush;
    private Texture2D dirtMaskTexture;
    private Material mat;
    private Vector2Int lastPaintPixelPosition;
    private Vector3 paintBrushInitial;

    public float dirtAmountTotal;
    public float dirtAmount;

    private bool isCleaning;
    public bool isPainted;
    private bool isDirty = true;

    private void Awake()
    {
        cam = Camera.main;

        dirtMaskTexture = new Texture2D(dirtMaskTextureBase.width, dirtMaskTextureBase.height);
        dirtMaskTexture.SetPixels(dirtMaskTextureBase.GetPixels());
        dirtMaskTexture.Apply();
        material.SetTexture("_DirtMask", dirtMaskTexture);

        dirtAmountTotal = 1378376f;
        dirtAmount = dirtAmountTotal;

        mat = new Material(material);
        GetComponent<Renderer>().material = mat;

        Invoke("Initialize", 2f);
    }

    private void Start()
    {
        paintBrush = MainSystemController.MainController.utilityController.paintRollerObject.transform;
        paintBrushInitial = paintBrush.localPosition;
    }

    private void Initialize()
    {
        IsPaintedControl(isPainted);
    }

    public void IsPaintedControl(bool status)
    {
        if (status)
        {
            // This gives 1100398 / 1378376 ≈ 79.8 percent, just under the 80 threshold, so the
            // next Update switches the wall to clean.
            dirtAmount = 1100398f;
        }
    }

    private void Update()
    {
        // isDirty makes the switch happen only once per wall.
        if (GetDirtAmount() <= 80f && isDirty)
        {
            mat.SetTexture("DirtText", cleanText);
            dirtMaskTexture = null;
            isDirty = false;
            isPainted = true;

            // Toasts only when Time.time is at least 10 seconds. A switch earlier in play, such as
            // one from the delayed Initialize right after startup, stays silent.
            if (Time.time >= 10f)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "WallPainted", 1f, true, true, true, false, "");
            }
        }
    }

    public float GetDirtAmount()
    {
        // Remaining dirt as a percentage of the starting total.
        return dirtAmount / dirtAmountTotal * 100f;
    }
}
