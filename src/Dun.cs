using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shield visual shown during protection.
/// </summary>
public class Dun : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Show()
    {
        gameObject.SetActive(true);

        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Cancels the parent's rotation so the shield does not spin with the rolling ball.
        transform.localEulerAngles = new Vector3(-1 * transform.parent.localEulerAngles.x, -1 * transform.parent.localEulerAngles.y, -1 * transform.parent.localEulerAngles.z);
    }
}
