// Stand-in for the gesture library's long press, the type ControllLayerController.OnLongPress takes.
public class LongPressGesture {
}
