/*
 * Turns raw Unity mouse and keyboard polling into per-call edge states. The first call that sees
 * the button or key down gives TAPPED, later held calls give PRESS, the first call that sees it up
 * gives RELEASED, and after that NOT_TOUCH. Each state depends on the previous call, so calling a
 * getter twice in one frame turns a TAPPED into PRESS. ScanKeys must be assigned before
 * GetKeyboardInput, and ScreenCamera before GetMouseInput.
 */
using UnityEngine;

namespace Assets.Scripts.Scenes.Main
{
  public class InputData
  {
    public InputResult Result;
    public Vector3 WorldPos;
    public Vector3 ScreenPos;
  }

  public class InputController
  {
    private bool _isPressed;
    public Camera ScreenCamera;

    public InputController()
        : base()
    {
    }

    /// <summary>
    /// Assigning a key set rebuilds the tracking array with every key set to NOT_TOUCH, discarding
    /// the earlier states.
    /// </summary>
    public KeyCode[] ScanKeys
    {
      set
      {
        var array = new KeyboardInputStruct[value.Length];
        for (int i = 0; i < value.Length; ++i)
        {
          array[i] = new KeyboardInputStruct { K = value[i], Result = InputResult.NOT_TOUCH };
        }
        this.KeyboardInputList = array;
      }
    }

    private KeyboardInputStruct[] KeyboardInputList;

    /// <summary>
    /// マウス部分の入力を取る
    /// </summary>
    public InputData GetMouseInput()
    {
      var mPos = Input.mousePosition;
      var wPos = ScreenCamera.ScreenToWorldPoint(mPos);
      // Z is set to zero so the world point lies on the flat play plane.
      wPos.z = 0;
      InputResult result;

      if (Input.GetMouseButton(0))
      {
        if (this._isPressed)
        {
          result = InputResult.PRESS;
        }
        else
        {
          result = InputResult.TAPPED;
          this._isPressed = true;
        }
      }
      else
      {
        if (this._isPressed)
        {
          result = InputResult.RELEASED;
          this._isPressed = false;
        }
        else
        {
          result = InputResult.NOT_TOUCH;
        }
      }

      var data = new InputData { Result = result, ScreenPos = mPos, WorldPos = wPos };
      return data;
    }

    /// <summary>
    /// Returns the internal array itself, updated in place, so the states callers hold change on
    /// the next call.
    /// </summary>
    public KeyboardInputStruct[] GetKeyboardInput()
    {
      for (int i = 0; i < this.KeyboardInputList.Length; i++)
      {
        var key = this.KeyboardInputList[i];

        if (Input.GetKey(key.K))
        {
          // 状態移行を調整
          this.KeyboardInputList[i].Result = (key.Result == InputResult.NOT_TOUCH || key.Result == InputResult.RELEASED) ?
            InputResult.TAPPED : InputResult.PRESS;
        }
        else
        {
          // 状態移行を調整
          this.KeyboardInputList[i].Result = (key.Result == InputResult.NOT_TOUCH || key.Result == InputResult.RELEASED) ?
            InputResult.NOT_TOUCH : InputResult.RELEASED;
        }
      }

      return this.KeyboardInputList;
    }
  }
}
