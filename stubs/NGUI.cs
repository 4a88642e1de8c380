// Stand-in for the NGUI plug-in: labels, sprites, the scale tween, buttons and event delegates.
// Nothing is drawn; the tween changes the scale of its object over scaled time.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) => callback = call;

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray())
            d.callback();
    }
}

// While enabled on an active object, scales it from `from` to `to` over `duration`, then runs
// onFinished and disables itself; enabling it again plays it again.
public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one;
    public float duration = 0.3f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        float f = elapsed >= duration ? 1 : elapsed / duration;
        transform.localScale = from + (to - from) * f;
        if (f < 1)
            return;
        elapsed = 0;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}

// Runs its onClick list on the OnClick message.
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() => EventDelegate.Execute(onClick);
}
