/*
 * A Container whose interaction just flips the faucetStatus flag; Start and Update do nothing.
 */
using UnityEngine;

public class Faucet : Container
{
    public bool faucetStatus;
    public GameObject faucetParticle;
    
    void Start()
    {
    }
    public override void interactObject()
    {
        faucetStatus = !faucetStatus;
    }
    void Update()
    {
        
    }
}
