/*
 * Defines an event carrying an hour count, a close event, and the view itself. The view shows the
 * hours with an H suffix, so 24 appears as "24H", and raises CloseUnlimitedViewEvent after the
 * base post-close step.
 */
using UnityEngine;
using UnityEngine.UI;

using PelviRio;

public class ShowUnlimitedViewEvent : CitrusGameEvent {
    public int hours;

    public ShowUnlimitedViewEvent(int time) {
        hours = time;
    }
}

public class CloseUnlimitedViewEvent : CitrusGameEvent {
    public CloseUnlimitedViewEvent() { }
}

public class UIUnlimitedView : UIMoveAnimationView {
    public Text timeLabel;

    void Start() {

    }

    void Update() {

    }

    public void Setup(int hours) {
        timeLabel.text = hours.ToString() + "H";
    }

    public override void PostClose() {
        base.PostClose();
        CitrusEventManager.instance.Raise(new CloseUnlimitedViewEvent());
    }

}
