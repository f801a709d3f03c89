/*
 * Declares a laser level that adds nothing to LevelController.
 */
using UnityEngine;

public class LaserLevelController : LevelController
{
}
