using UnityEngine;

/// <summary>
/// This component just forces the element attached to it to have a specific absolute rotation value
/// </summary>
[AddComponentMenu("Radial Menu Framework/RMF Force Direction")]
[ExecuteInEditMode]
public class RMF_ForceDirection : MonoBehaviour {
	private Vector3 rot = Vector3.zero;
    private RectTransform rt;
	[Tooltip("This will force this particular element to always have the specified absolute Z rotation. Use 0 for a straight upwards facing.")]
	public float forcedZRotation;
	// Use this for initialization
	void Awake () {
        // In play mode the value is read once here, so later changes to forcedZRotation do not
        // apply. In edit mode Update re-reads it every frame.
        rot.z = forcedZRotation;
        this.rt = this.GetComponent<RectTransform>();
	}
	
	void Start () {
	
	}

	void Update () {
		if (!Application.isPlaying) {
			rot.z = forcedZRotation;
		}
		
		// X and Y are forced to 0 along with Z. The rotation is written only when it differs.
		if (this.rt.eulerAngles != rot)
        {
            this.rt.eulerAngles = rot;
        }


    }
}
