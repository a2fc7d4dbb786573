/*
 * A scene component whose empty Awake gives it no runtime behavior.
 */
using UnityEngine;

public class GameScene : MonoBehaviour {
	
	void Awake()
    {
    }
}
