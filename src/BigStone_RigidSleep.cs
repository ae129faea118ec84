/*
 * Lets a stone deal damage on the master client when it hits an animal or a player while still
 * moving. The stone's BoxCollider is switched off 2.5 seconds after Start. Each hit starts
 * StackDamage, which closes the damage gate for 0.1 seconds so one impact does not count several
 * times.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;

public class BigStone_RigidSleep : MonoBehaviour
{
	public bool canHit = true;
	Rigidbody rbGO;
	private float starTime;
	public PhotonView photonView;
	/// <summary>
	/// Starts false; within this class only StackDamage sets it to true, after its 0.1-second wait.
	/// </summary>
	public bool canHitDamage = false;

	private void Start()
	{
		StartCoroutine("disableCol");
		photonView = transform.root.gameObject.GetComponent<PhotonView>();
		// Speed is read from the Rigidbody on the root object, not from this child object.
		rbGO = transform.root.gameObject.GetComponent<Rigidbody>();
	}

	public IEnumerator disableCol()
	{
		yield return new WaitForSeconds(2.5f);
		gameObject.GetComponent<BoxCollider>().enabled = false;
		canHit = false;
	}
	public IEnumerator StackDamage()
	{
		if (PhotonNetwork.IsMasterClient)
			canHitDamage = false;
		yield return new WaitForSeconds(0.1f);
		if (PhotonNetwork.IsMasterClient)
			canHitDamage = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (PhotonNetwork.IsMasterClient)
		{
			if (canHitDamage)
			{
				print("0");
				if (other.gameObject.CompareTag("Animal"))
				{
					// A hit slower than 0.25 units per second, such as a stone resting against an
					// animal, does nothing.
					if (rbGO.velocity.magnitude >= 0.25f)
					{
						MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "PunchingApplied");
						MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "StoneImpactSound");
						// The animal takes 50 damage through an RPC sent only to the master
						// client.
						other.gameObject.GetComponent<PhotonView>().RPC("DamageTaken", RpcTarget.MasterClient, 50, other.gameObject.GetComponent<PhotonView>().ViewID);
						StartCoroutine("StackDamage");
					}
				}
				else if (other.gameObject.CompareTag("Player"))
				{
					// A player takes 25 damage, sent to all clients, but only while the stored
					// friendly-fire value is 0; GetInt also returns 0 when that key is missing.
					if (rbGO.velocity.magnitude >= 0.25f && PlayerPrefs.GetInt("_FriendlyFireModeToggleValue") == 0)
					{
						MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "PunchingApplied");
						MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "StoneImpactSound");
						other.transform.root.gameObject.GetComponent<PhotonView>().RPC("DamageTaken", RpcTarget.All, 25, other.transform.root.gameObject.GetComponent<PhotonView>().ViewID);
						StartCoroutine("StackDamage");
					}
				}
			}
		}
	}
}
