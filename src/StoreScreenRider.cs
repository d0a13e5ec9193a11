/*
 * Tab-like element whose Show and Hide replace the base versions and toggle the active mask image
 * and the folder content together.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreScreenRider : UIElement {
    public Image maskActive;
    public GameObject folderContent;

    public override void Show() {
        maskActive.enabled = true;
        folderContent.gameObject.SetActive(true);
    }

    public override void Hide() {
        maskActive.enabled = false;
        folderContent.gameObject.SetActive(false);
    }
}
