/*
 * Paints red dots onto a 128 by 128 texture created at start and placed on the shared material of
 * the object named "PaintTest". Each frame while Interaction is held, a ray built from the Look
 * value as a screen point is cast and the hit is mapped into texture coordinates; holding
 * RightClick fills the whole texture white.
 */
using UnityEngine;

public class Paint : MonoBehaviour
{
    public Texture2D tex;

    // Start is called before the first frame update
    void Start()
    {
        tex = new Texture2D(128, 128);
        GameObject.Find("PaintTest").GetComponent<Renderer>().sharedMaterial.mainTexture = tex;
    }

    // Update is called once per frame
    void Update()
    {
        if (tex != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Look").ReadValue<Vector2>());
            RaycastHit hit;
            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").IsPressed())
            {
                if (Physics.Raycast(ray, out hit))
                {
                    Vector2 pivot;
                    // The hit is placed within the collider's world bounds on x and y only, giving
                    // 0 to 1 across the box: a hit at the bounds' minimum corner gives (0, 0), one
                    // at the centre (0.5, 0.5).
                    pivot.x = (hit.point.x - hit.collider.bounds.min.x) / hit.collider.bounds.size.x;
                    pivot.y = (hit.point.y - hit.collider.bounds.min.y) / hit.collider.bounds.size.y;
                    // Nine writes cover a 3 by 3 block around the centre pixel; x is negated, so a
                    // pivot of (0.25, 0.5) centres the block at (-32, 64), and where negative
                    // columns land depends on the texture's wrap mode.
                    tex.SetPixel((int)(-pivot.x * tex.width) + 0, (int)(pivot.y * tex.height) + 0, Color.red);
                    tex.SetPixel((int)(-pivot.x * tex.width) + 0, (int)(pivot.y * tex.height) + 1, Color.red);
                    tex.SetPixel((int)(-pivot.x * tex.width) + 1, (int)(pivot.y * tex.height) + 0, Color.red);
                    tex.SetPixel((int)(-pivot.x * tex.width) + 0, (int)(pivot.y * tex.height) - 1, Color.red);
                    tex.SetPixel((int)(-pivot.x * tex.width) - 1, (int)(pivot.y * tex.height) + 0, Color.red);
                    tex.SetPixel((int)(-pivot.x * tex.width) + 1, (int)(pivot.y * tex.height) + 1, Color.red);
                    tex.SetPixel((int)(-pivot.x * tex.width) - 1, (int)(pivot.y * tex.height) - 1, Color.red);
                    tex.SetPixel((int)(-pivot.x * tex.width) - 1, (int)(pivot.y * tex.height) + 1, Color.red);
                    tex.SetPixel((int)(-pivot.x * tex.width) + 1, (int)(pivot.y * tex.height) - 1, Color.red);
                    
                    // Apply uploads the changed pixels once, after all nine writes.
                    tex.Apply();

                }
            }


            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RightClick").IsPressed())
            {
                // The 128 bounds match the size created in Start.
                for (int w = 0; w < 128; w++)
                {
                    for (int h = 0; h < 128; h++)
                    {
                        tex.SetPixel(w, h, Color.white);
                    }
                }
                tex.Apply();
            }
        }
    }
}
