/*
 * Holds an inspector list of PlayerModeItem references. Its lifecycle methods and InitData do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable IDE0051, IDE0044
public class VedioUnLockPlayerModeGrounp:MonoBehaviour {
    public List<PlayerModeItem> playerModeItems;
    void Start () {
		
	}
		
    void Update () {
		
	}
	private void InitData () {
		
	}

}
