/*
 * Stretches the object's x scale once at Start to fit the screen width against the design aspect.
 * For example, a 9:16 design on a 1200×1920 screen gives a base width of 1080 and a scale of 1.11.
 */
using UnityEngine;

public class MultiResolution : MonoBehaviour {
    static float BASE_WIDTH = GlobalInfo.Design_Width;
    static float BASE_HEIGHT = GlobalInfo.Design_Heigh;

    private Transform m_tranform;
    private float baseRatio;
    private float percentScale;
    void Start()
    {
        m_tranform = this.transform;

        setScale();

    }

    private void setScale() {
        baseRatio = BASE_WIDTH / BASE_HEIGHT * Screen.height;
        percentScale = Screen.width / baseRatio;
        m_tranform.localScale = new Vector3(m_tranform.localScale.x * percentScale, m_tranform.localScale.y, 1);
    }
}
