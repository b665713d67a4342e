/*
 * Spawns a floating number that drifts up and right, swells, shrinks, then fades and destroys
 * itself. Create instantiates the prefab held by the GameManager singleton and calls Setup; by
 * then Unity has already run Awake during Instantiate, so the TextMeshPro is cached.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class DamagePopup : MonoBehaviour
{
    public static DamagePopup Create(Vector3 position, int damageAmount)
    {
        Transform damagePopupTransform = Instantiate(GameManager.mInstance.pfDamagePopup, position, Quaternion.identity);
        DamagePopup damagePopup = damagePopupTransform.GetComponent<DamagePopup>();
        damagePopup.Setup(damageAmount);
        return damagePopup;
    }

    private TextMeshPro textMesh;
    public float disappearTimer;
    public Color textColor;
    public const float DISAPPEAR_TIMER_MAX = 1f;
    private Vector3 moveVector;
    private void Awake()
    {
        textMesh = transform.GetComponent<TextMeshPro>();
    }
    public void Setup(int damageAmount)
    {
        textMesh.SetText(damageAmount.ToString());
        textColor = textMesh.color;
        disappearTimer = DISAPPEAR_TIMER_MAX;
        moveVector = new Vector3(1, 1) * 30f;
      
    }

    private void Update()
    {
        transform.position += moveVector * Time.deltaTime;
        // Drift starts at 30 units per second on each axis and decays by about 8 times its size
        // per second.
        moveVector -= moveVector * 8f * Time.deltaTime;

        // The popup grows for the first half second of the timer, then shrinks at the same rate.
        if(disappearTimer > DISAPPEAR_TIMER_MAX * .5f)
        {
            float increaseScaleAmount = 1f;
            transform.localScale += Vector3.one * increaseScaleAmount * Time.deltaTime;
        }
        else
        {
            float decreaseScaleAmount = 1f;
            transform.localScale -= Vector3.one * decreaseScaleAmount * Time.deltaTime;
        }
        disappearTimer -= Time.deltaTime;
        // Once the timer passes zero, alpha drops by 3 per second, so a fully opaque popup lasts
        // about a third of a second more.
        if(disappearTimer < 0)
        {
            float disappearSpeed = 3f;
            textColor.a -= disappearSpeed * Time.deltaTime;
            textMesh.color = textColor;
            if (textColor.a < 0)
            {
                Destroy(gameObject);
            }
        }


    }

}
