/*
 * Shrinks a splash slider in ninth steps with a short tween and, on the final reduction, fades out
 * the content, runs the callback and hides it.
 */
using UnityEngine;
using DG.Tweening;

public class SplashController : MonoBehaviour 
{
    [Header("Content")]
    [SerializeField]
    private RectTransform _slider;
    [SerializeField]
    private CanvasGroup _content;

    private float _currentSliderScale = 1;

    public void SliderReducee(TweenCallback callback, bool totalReduce = false)
    {
        // Nine calls bring the scale from 1 to about 0; the clamp catches float drift below zero,
        // and totalReduce jumps straight to 0.
        _currentSliderScale -= 1.0f / 9.0f;
        if (totalReduce || _currentSliderScale < 0)
        {
            _currentSliderScale = 0;
        }

        Tweener specialStart = _slider.transform.DOScaleX(_currentSliderScale, 0.25f);
        specialStart.SetEase(Ease.InSine);
        if (totalReduce)
        {
            TweenCallback tc = () =>
            {
                // The fade is instant when the current view is named Login, otherwise it takes
                // half a second.
                float delay = WordoxAppRoot.root.currentViewGameObject.name.Equals("Login") ? 0f : 0.5f;
                Tweener fadeTween = _content.DOFade(0.0f, delay).SetEase(Ease.InQuart);
                fadeTween.OnComplete(() =>
                { 
                    if (callback != null)
                        callback();
                    _content.gameObject.SetActive(false);
                });
            };
            specialStart.OnComplete(tc);
        }
        else if (callback != null)
        {
            specialStart.OnComplete(callback);
        }
    }
}
