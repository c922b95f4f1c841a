/*
 * Sets a radial sprite's fill to value, either directly or, when animate is on, by moving toward
 * it at speed per second without overshooting.
 */
using UnityEngine;

public class UIRadialSlider : MonoBehaviour
{
    [Range(0, 1.0f)]
    public float value;

    private float _value;

    public bool animate;
    public UISprite sprite;
    public float speed = 1;

	void Start ()
    {
	}

	void Update ()
    {
        if (animate)
        {
            if (_value < value)
            {
                // Example: with speed 1, going from 0 to a value of 0.5 takes about half a second
                // and then clamps at 0.5.
                _value += speed * Time.deltaTime;

                if (_value > value)
                    _value = value;
            }
            else if (_value > value)
            {
                _value -= speed * Time.deltaTime;

                if (_value < value)
                    _value = value;
            }
        }
        else
            _value = value;

        sprite.fillAmount = _value;
	}
}
