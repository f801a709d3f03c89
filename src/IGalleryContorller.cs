/*
 * A contract with one method that receives a Vector2 size.
 */
using UnityEngine;

public interface IGalleryContorller {
	void updateWithSize(Vector2 size);
}
