/*
 * Empty subclass that adds nothing to LevelController.
 */
using UnityEngine;

public class MouseLevelController : LevelController
{
	
}
