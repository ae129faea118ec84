/*
 * Acts as a placement preview that tints every child mesh with one of two materials, turns with
 * the rotate inputs each frame, and records what its trigger overlaps. Trigger enter and exit add
 * or drop the other object unless it carries the tag matching the ghost's build type, so a wall
 * ghost ignores "Walls"; enter also ignores "UnPlaceable". CollidingWithObjects first purges
 * destroyed entries, then reports whether anything is left, and the caller chooses CanPlace or
 * CannotPlace from that. On the X axis the turn is summed into wallRotation rather than applied to
 * the transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingGhost : MonoBehaviour
{
  /// <summary>
  /// A list, not a set: an object that enters twice is held twice and needs two exits before it
  /// stops counting.
  /// </summary>
  public List<GameObject> collidingObjects = new List<GameObject>();
  public Material canPlaceMat, cantPlaceMat;
  private MeshRenderer[] meshRenderers;
  /// <summary>
  /// Degrees per second, scaled by frame time; at 60 frames per second one frame turns 100 / 60 ≈
  /// 1.67 degrees.
  /// </summary>
  private float rotationSpeed = 100f;
  public Vector3 customOffset = Vector3.zero;
  public Vector3 wallRotation = Vector3.zero;

  public buildType _buildType;
  public enum buildType
  {
    ceiling, wall, ground, placeable
  }
   public RotateAxis rotateAxis;
  public enum RotateAxis
  {
    X, Y, Z
  }
  
  public bool isOnlyPlaceableOnDesk;
  
  public bool canRotatable = true;
  private void Awake() {
    // Gathered once, so renderers added under the ghost after Awake are never tinted.
    meshRenderers = transform.GetComponentsInChildren<MeshRenderer>();
    if (canPlaceMat) SetMaterials(canPlaceMat);
  }

  private void Update() {
    if (canRotatable) {
      if (rotateAxis == RotateAxis.X) {
        // RotateLeft is checked first, so holding both keys turns left.
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RotateLeft").IsPressed()) {
          // Only the stored angle changes here; the transform itself does not turn on the X axis.
          wallRotation += Vector3.right * -1 * rotationSpeed * Time.deltaTime;
        } else if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RotateRight").IsPressed()) {
          wallRotation += Vector3.right * rotationSpeed * Time.deltaTime;
        }
      }else if (rotateAxis == RotateAxis.Y) {
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RotateLeft").IsPressed()) {
          transform.Rotate(new Vector3(0, -1, 0) * rotationSpeed * Time.deltaTime, Space.Self);
        } else if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RotateRight").IsPressed()) {
          transform.Rotate(new Vector3(0, 1, 0) * rotationSpeed * Time.deltaTime, Space.Self);
        }
      }else if (rotateAxis == RotateAxis.Z) {
        if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RotateLeft").IsPressed()) {
          transform.Rotate(new Vector3(0, 0, -1) * rotationSpeed * Time.deltaTime, Space.Self);
        } else if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("RotateRight").IsPressed()) {
          transform.Rotate(new Vector3(0, 0, 1) * rotationSpeed * Time.deltaTime, Space.Self);
        }
      }
      
   
    }
  }
  public void CanPlace() 
  {
    if (canPlaceMat) SetMaterials(canPlaceMat);
  }

  public void CannotPlace() 
  {
    if (cantPlaceMat) SetMaterials(cantPlaceMat);
  }

  private void SetMaterials(Material mat) 
  {
    for (int i = 0; i < meshRenderers.Length; i++) {
       // The current material count sets the slot count, so every submesh slot receives the same
       // material.
       Material[] meshMaterials = new Material[meshRenderers[i].materials.Length];
       for (int j = 0; j < meshMaterials.Length; j++) {
          meshMaterials[j] = mat;
       }
       meshRenderers[i].materials = meshMaterials;
    }
  }

  public bool CollidingWithObjects() {
    // Unity's null comparison is true for destroyed objects, so entries destroyed while
    // overlapping are purged before counting.
    collidingObjects.RemoveAll(x => x == null);
    return collidingObjects.Count > 0;  
  }

  // Nor does a hidden ghost get OnTriggerExit for what it touched, so it forgets it.
  private void OnDisable() {
    collidingObjects.Clear();
  }

  private void OnTriggerEnter(Collider other) 
  {
    if (other.gameObject.tag == "UnPlaceable") {return;}
    // The closing else is reached only when _buildType holds a value outside the four named
    // members.
    if (_buildType == buildType.ceiling)
    {
      if (other.gameObject.tag == "Ceiling") return;
      collidingObjects.Add(other.gameObject);
    } else if (_buildType == buildType.wall)
    {
      if (other.gameObject.tag == "Walls") return;
      collidingObjects.Add(other.gameObject);
    }else if (_buildType == buildType.ground) 
    {
      if (other.gameObject.tag == "Ground") return;
      collidingObjects.Add(other.gameObject);
    }else if (_buildType == buildType.placeable) 
    {
      if (other.gameObject.tag == "Placeable") return;
      collidingObjects.Add(other.gameObject);
    }
    else
    {
      collidingObjects.Add(other.gameObject);
    }
  }
  private void OnTriggerExit(Collider other) 
  {
    // The tag filter mirrors the one on enter, so an object that was never added is never removed;
    // removing one that is absent does nothing.
    if (_buildType == buildType.ceiling)
    {
      if (other.gameObject.tag == "Ceiling") return;
      collidingObjects.Remove(other.gameObject);
    } else if (_buildType == buildType.wall)
    {
      if (other.gameObject.tag == "Walls") return;
      collidingObjects.Remove(other.gameObject);
    }else if (_buildType == buildType.ground) 
    {
      if (other.gameObject.tag == "Ground") return;
      collidingObjects.Remove(other.gameObject);
    }else if (_buildType == buildType.placeable) 
    {
      if (other.gameObject.tag == "Placeable") return;
      collidingObjects.Remove(other.gameObject);
    }
    else
    {
      collidingObjects.Remove(other.gameObject);
    }
  }
  
}
