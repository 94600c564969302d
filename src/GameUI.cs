/*
 * Drives two UI sliders. The health bar is set straight from a score. The breath meter is reset
 * and shown by StartBreathMeter through the animator's Enter trigger, filled by UpdateBreathMeter,
 * and hidden by CloseBreathMeter through Exit.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class GameUI : MonoBehaviour
{

    [Header("health")]
    public Slider healthSlider;
    
    
    [Header("breath")]
    public Animator anim;
    public Slider slider;

    public ParticleSystem fullEFX;

    public bool breathIsActive;
    

    public void StartBreathMeter(float _maxValue)
    {
        slider.maxValue = _maxValue;
        slider.value = 0f;
        fullEFX.Stop();
        fullEFX.time = 0f;
        anim.SetTrigger("Enter");
        breathIsActive=true;

    }


    public void UpdateBreathMeter(float _score)
    {
        // Negative scores are ignored and leave the bar unchanged.
        if (_score >= 0)
        {
            // Scores at or above the maximum clamp the bar and play the full effect. For example,
            // with a maximum of 10, a score of 12 shows 10.
            if (_score >= slider.maxValue)
            {
                slider.value = slider.maxValue;
                fullEFX.gameObject.active=true;
                fullEFX.Play();

            }
            else
            {
                slider.value = _score;
            }

        }
    }

    public void CloseBreathMeter()
    {
        anim.SetTrigger("Exit");
        breathIsActive=false;
    }


    public void UpdatehealthMeter(float _score)
    {
        // Uses the same clamping as the breath meter, but plays no effect.
        if (_score >= 0)
        {
            if (_score >= healthSlider.maxValue)
            {
                healthSlider.value = healthSlider.maxValue;
            }
            else
            {
                healthSlider.value = _score;
            }

        }
    }
}
