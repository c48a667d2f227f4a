/*
 * Holds three direction flags and shows one marker sprite per flag. setLimit stores the flags at
 * once, so the getters see them immediately. The renderers are switched only at the end of the
 * frame by a coroutine, which applies whatever flags are set by then.
 */
using UnityEngine;
using System.Collections;

public class CptDirectionLimit : MonoBehaviour {
    public SpriteRenderer dPing;
    public SpriteRenderer dLeftUp;
    public SpriteRenderer dRightUp;

    bool _isP = false;
    bool _isLU = false;
    bool _isRU = false;

    public void setLimit(bool ping, bool leftUp, bool rightUp)
    {
        _isP = ping;
        _isLU = leftUp;
        _isRU = rightUp;

        StartCoroutine(showState());
    }

    IEnumerator showState()
    {
        yield return new WaitForEndOfFrame();

        dPing.enabled = _isP;
        dLeftUp.enabled = _isLU;
        dRightUp.enabled = _isRU;
    }

    public bool isPing
    {
        get
        {
            return _isP;
        }
    }

    public bool isLeftUp
    {
        get
        {
            return _isLU;
        }
    }

    public bool isRightUp
    {
        get
        {
            return _isRU;
        }
    }
}
