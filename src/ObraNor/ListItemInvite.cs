/*
 * Holds a friend's id and picture address for one row and shows the name and sprite in its UI.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ObraNor
{
    // One invitable friend row of InviteHandler's list, ticked through tglBtn.
    public class ListItemInvite : MonoBehaviour
    {
        public string fId;
        public string picUrl;
        public Text txtName;
        public Image imgPic;
        public tk2dUIToggleButton tglBtn;

        /// <summary>
        /// txtName and imgPic must already be assigned, because the same-named arguments fill their
        /// text and sprite.
        /// </summary>
        public void AssignValues(string fId, string picUrl, string txtName, Sprite imgPic)
        {
            this.fId = fId;
            this.picUrl = picUrl;
            this.txtName.text = txtName;
            this.imgPic.sprite = imgPic;
        }
    }
}
