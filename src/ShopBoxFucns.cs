/*
 * A component whose Start and Update are empty. It keeps no state and reacts to no events.
 */
using UnityEngine;

//=================================================================================================================
//
//  ShopBoxFucns.cs
//
//=================================================================================================================

public class ShopBoxFucns : MonoBehaviour {

    void Start()
    {
        
    }

    void Update()
    {

    }
}
