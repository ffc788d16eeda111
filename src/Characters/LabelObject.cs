/*
 * A floating text label on the UI canvas that drifts upward, fades out, and then asks to be
 * removed. Create builds the Text object, and each update sets alpha and height from two timers:
 * one counts down the time left and one counts up the time shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Scenes.Main;

namespace Assets.Scripts.Characters
{
    public class LabelObject : AbstractInFieldObject
    {
        public Vector3 ScreenPosition;

        private float _remainShowTime;
        private float _currentShowTime;

        #region Propertise

        public LabelObject() { }

        public static LabelObject Create(GameObject template, float showTime, string labelString)
        {
            GameObject labelObj = GameObject.Instantiate(template);
            var labelText = labelObj.GetComponent<Text>();
            labelText.text = labelString;
            // Each label gets its own material, so fading one label's alpha leaves other labels
            // unchanged.
            labelText.material = new Material(labelText.material.shader);
            var canvas = GameObject.Find("Canvas");
            // The label is parented to the object named Canvas without keeping its world position,
            // so it is laid out in canvas space.
            labelObj.transform.SetParent(canvas.transform, false);

            var result = new LabelObject
            {
                _remainShowTime = showTime,
                _currentShowTime = 0,
                Character = labelObj
            };

            return result;
        }

        #endregion

        #region AbstractInFieldObject Override

        protected override void UpdateFrameImpl(float delta, FieldController controller)
        {
            var label = this.Character.GetComponent<Text>();
            var newColor = label.material.color;
            // Alpha is the remaining time capped at 1. A 3-second label stays opaque for 2 seconds
            // and has alpha 0.5 with half a second left.
            newColor.a = (_remainShowTime > 1f) ? 1f : _remainShowTime;
            label.material.color = newColor;
            // This overwrites the position the base UpdateFrame set from Position. The label rises
            // one font size per second shown; for example, with fontSize 20 it sits 30 units above
            // ScreenPosition after 1.5 s.
            this.Character.transform.position = new Vector3(this.ScreenPosition.x, this.ScreenPosition.y + (label.fontSize * _currentShowTime), this.ScreenPosition.z);

            _remainShowTime -= delta;
            _currentShowTime += delta;

            if (_remainShowTime < 0)
            {
                this.RemoveRequest = true;
            }
        }

        #endregion
    }
}
