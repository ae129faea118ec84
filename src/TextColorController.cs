using UnityEngine;
using UnityEngine.SceneManagement;

public class TextColorController : MonoBehaviour
{
    public Material textMaterial;

    // Start is called before the first frame update
    void Start()
    {
        // Build index 2 gets a black face with a white outline; any other scene gets a white face
        // with a transparent outline.
        if(SceneManager.GetActiveScene().buildIndex == 2)
        {
            textMaterial.SetColor("_FaceColor", Color.black);
            textMaterial.SetColor("_OutlineColor", Color.white);
        }
        else
        {
            textMaterial.SetColor("_FaceColor", Color.white);
            textMaterial.SetColor("_OutlineColor", new Color(0,0,0,0));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
