// Stand-in for the 2D Toolkit plug-in: the clipped sprite, text mesh, button and camera.
// Nothing is drawn; the button raises ButtonDownEvent on the OnMouseDown message.
using UnityEngine;

public class tk2dClippedSprite : MonoBehaviour
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
}

public class tk2dCamera : MonoBehaviour
{
}

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonDownEvent;

    void OnMouseDown() => ButtonDownEvent?.Invoke(this);
}
