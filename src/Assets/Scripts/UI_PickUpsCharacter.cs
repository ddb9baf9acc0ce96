using UnityEngine;
using UnityEngine.UI;

public class UI_PickUpsCharacter : MonoBehaviour {

    private Image _image;
    private float _currentFillAmount;

    // Use this for initialization
    void Awake() {
        _image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame from the avatar's health and used as the fill fraction as it stands.
        float fillAmount = GameManager.SingleTon().GetAvatarManager().GetHealth();
        _image.fillAmount = fillAmount;
    }

}
