/*
 * Fetches a remote square picture for the id stored in the parent list item's data and fits it
 * into the sprite while keeping its aspect ratio. Start and later OnEnable calls each begin a
 * delayed load, and OnDisable destroys the material's texture.
 */
using UnityEngine;
using System.Collections;

public class imageLoading : MonoBehaviour {

    SimpleSprite img;
    UIListItemContainer container;

    UIActionBtn buttonForID;

    // Use this for initialization
    void Start () {

        img = GetComponent<SimpleSprite>();
        container = transform.parent.GetComponent<UIListItemContainer>();

        StartCoroutine(loadImageFor(img, container.data.ToString(), false));	
    }

    //when it becomes visible
    void OnEnable() {
        // On the first activation OnEnable runs before Start, while container is still null, so
        // the first load comes from Start and later re-enables reload.
        if (container != null)
            StartCoroutine(loadImageFor(img, container.data.ToString(), false));
    }

    //when it becomes invisible
    void OnDisable() {
        Object.Destroy(renderer.material.mainTexture);
    }
	
    IEnumerator loadImageFor(SimpleSprite img, string fbid, bool challenge) {
        // After the one-second wait, nothing is fetched if the sprite was deactivated in the
        // meantime.
        yield return new WaitForSeconds(1);
        if (img.gameObject.activeSelf)
        {
            WWW imageRequest = new WWW("http://graph.facebook.com/" + fbid + "/picture?type=square");
            yield return imageRequest;
            if (imageRequest.error == null)
            {
                float width = img.width;
                float height = img.height;
                Texture2D picture = imageRequest.texture;
                float imgWidth = picture.width;
                float imgHeight = picture.height;
                // The longer side keeps the sprite's size and the other side shrinks by the ratio.
                // Example: a 50×50 sprite with a 100×50 picture gives a ratio of 2, so the sprite
                // becomes 50×25.
                if (imgWidth > imgHeight)
                {
                    height = img.height / (imgWidth / imgHeight);
                }
                else
                {
                    width = img.width / (imgHeight / imgWidth);
                }
                img.SetSize(width, height);
                Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
                img.SetTexture(picture);
                img.SetUVs(uvs);
            }
            else
            {
                if (GameData.debug)
                {
                    print("DEBUG: error loading pic from FB");
                }
            }
            // The request is disposed after both success and error.
            imageRequest.Dispose();
        }
    }
}
