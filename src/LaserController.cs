/*
 * Declares a laser actor that adds nothing to BaseActorController.
 */
using UnityEngine;

public class LaserController : BaseActorController {
}
