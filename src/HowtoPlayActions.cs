/*
 * Plays a button click through this object's AudioSource and returns to scene build index 0 when
 * its handlers are called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HowtoPlayActions: MonoBehaviour {
    AudioSource audioSource;
    public AudioClip buttonSound;

    void Start() {
        audioSource = GetComponent<AudioSource>();
    }

    void Update() {

    }

    public void PlayButtonSound() {
        audioSource.PlayOneShot(buttonSound, 1f);
    }

	public void GotoHome() {
        SceneManager.LoadScene(0);
    }
}
