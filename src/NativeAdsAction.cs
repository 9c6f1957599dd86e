/*
 * Shows a native ad icon on this sprite on alternating enables, using the shared flag
 * GameManager.nativeShow, and forwards one tap per showing to the ad model. On the first enable it
 * finds the model by object name and caches the frame and its own renderer. ShowIcon reuses the
 * sprite it already built unless the model reports a newer icon. A failed show leaves the flag
 * set, so the next enable tries again.
 */
using UnityEngine;

public class NativeAdsAction : MonoBehaviour
{
    private ModelChartboost modelChartboost;
    private bool interectable;

    private Sprite sprite;
    private SpriteRenderer frame;

    private SpriteRenderer selfRenderer;

    private Texture2D currentIcon;


	void Awake ()
	{
        currentIcon = new Texture2D(256, 256);
	}

    private void SetStartParameters()
    {
        // Expects the first child to carry the frame's SpriteRenderer.
        frame = transform.GetChild(0).GetComponent<SpriteRenderer>();
        selfRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        // Setup runs only on the first enable; later enables reuse the cached model and renderers.
        if (modelChartboost == null)
        {
            modelChartboost = GameObject.Find("Chartboost").GetComponent<ModelChartboost>();

            SetStartParameters();
        }
        
        // The flag is shared across enables and across instances. A successful show clears it, so
        // the next enable hides the ad and sets it again. A failed show leaves it true.
        if (GameManager.nativeShow)
        {
            if (modelChartboost.Show())
            {
                interectable = true;
                ShowIcon();
                frame.enabled = true;
                GameManager.nativeShow = false;
            }
            else
            {
                selfRenderer.sprite = null;
                interectable = false;
                frame.enabled = false;
            }
        }
        else
        {
            selfRenderer.sprite = null;
            interectable = false;
            frame.enabled = false;
            GameManager.nativeShow = true;
        }
    }

    private void ShowIcon()
    {
        // The sprite is rebuilt the first time and whenever the model says the cached texture is
        // not current; otherwise the same sprite is assigned again.
        if (sprite == null || modelChartboost.IconIsNew(currentIcon))
        {
            currentIcon = modelChartboost.GetIcon();
            // The rect spans a full 256x256 texture with a centred pivot, so the icon is taken to
            // be that size.
            sprite = Sprite.Create(currentIcon, new Rect(0, 0, 256, 256), new Vector2(0.5f, 0.5f));
            selfRenderer.sprite = sprite;
            Debug.Log("Show New Icon " + transform.parent.parent.name);
        }
        else
        {
            selfRenderer.sprite = sprite;
            Debug.Log("Show Old Icon " + transform.parent.parent.name);
        }
        
        Debug.Log("ShowIcon " + transform.parent.parent.name);
    }

	public void OnMouseDown()
	{
	    // Taps over UI are ignored. Clearing interectable after one click makes further taps do
	    // nothing until the next successful show.
	    if (!Common.Methods.IsPointerOverUIObject() && interectable)
	    {
            Debug.Log("modelChartboost.Click " + transform.parent.parent.name);
            modelChartboost.Click();
            interectable = false;
	    }
	}
}
