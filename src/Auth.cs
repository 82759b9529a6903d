/*
 * Destroys its own object when the entered text equals a fixed string; Show makes it active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Auth : MonoBehaviour {
    public Text txtPassword;

    public void OnClick() {
        if(txtPassword.text == "PASSWORD_PLACEHOLDER") {
            Destroy(this.gameObject);
        }
    }

    public void Show() {
        this.gameObject.SetActive(true);
    }
}
