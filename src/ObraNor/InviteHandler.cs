/*
 * Lists the player's invitable Facebook friends as toggle rows, fetched a page at a time from the
 * Graph API, with a three-state select-all control, and sends app requests to the checked friends
 * in dialogs of up to 50 ids each. StartInvite chooses between reusing rows, rebuilding them,
 * fetching a page or logging in first. Rows live in a static list and their loaded state in a
 * static flag, so both outlive this component. A later instance rebuilds its own rows from that
 * list through LoadData. Picture downloads run as coroutines that report back with a row index.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace ObraNor
{
    public class InviteHandler : MonoBehaviour
    {
        /// <summary>
        /// The numeric values match the indices ChangeToggleState reads from stateSprites (0, 1,
        /// 2), so that array needs at least three sprites.
        /// </summary>
        public enum ToggleState
        {
            Unchecked = 0,
            Partial = 1,
            Checked = 2
        }

        /// <summary>
        /// The PlayerPrefs key for the offset of the next page to request; it persists between
        /// sessions.
        /// </summary>
        private const string INVITE_OFFSET_KEY = "friend_offset";
        public GameObject loadingPanel;
        public Sprite[] stateSprites;

        public ToggleState tglStateSlctAll;
        public GameObject btnInvite;
        public GameObject btnSlctAll;
        public SpriteRenderer selectAllSprite;

        public GameObject listInviteContainer;
        public tk2dUIScrollableArea listInviteScrollArea;
        public ListItemInvite itemInvitePref;
        /// <summary>
        /// The vertical gap in local units between rows: row n is placed at y = -n *
        /// itemInviteSpacing.
        /// </summary>
        public float itemInviteSpacing = 1.5f;

        public static InviteHandler instance;

        /// <summary>
        /// Static, so it is shared by every instance and kept after this component is destroyed.
        /// The picture callbacks index into it.
        /// </summary>
        private static List<ListItemInvite> listInvites = new List<ListItemInvite>();

        //check if everything loaded correctly
        public bool everythingLoaded = false;

        /// <summary>
        /// Static and set after a successful fetch. Update hides the loading panel while it is
        /// true, and StartInvite uses it to rebuild rows that an earlier instance created.
        /// </summary>
        public static bool inviteLoaded = false;

        // The number of friends that will be loaded
        public int friendLimit = 50;
        /// <summary>
        /// Overwritten from PlayerPrefs on every LoadInvitableFriends call, so the inspector value
        /// is not used.
        /// </summary>
        public int friendOffset = 0;

        /// <summary>
        /// Graph API path where {0} takes friendLimit and {1} takes friendOffset.
        /// </summary>
        private string loadInvitableFriendsString = "/v2.3/me/invitable_friends?limit={0}&offset={1}";

        public string invMessage;
        public string invTitle;

        private void Awake()
        {
            // The most recent Awake wins, so the static reference always points to the newest
            // instance.
            instance = this;
        }

        public void StartInviting()
        {
            StartInvite();
        }

        /// <summary>
        /// A login error does nothing further. Inviting resumes only if the result carries no error
        /// and the user is logged in.
        /// </summary>
        private void LoginCallback(FBResult result)
        {
            Debug.Log(result.Text);
            if (result.Error != null)
            {

            }
            else if (FB.IsLoggedIn) StartInvite();
        }

        private void StartInvite()
        {
            // There are four cases: rows already built here, rows left by an earlier instance
            // that are recreated, or nothing loaded yet, which is fetched when logged in and
            // after a login otherwise.
            if (everythingLoaded)
            {
                btnInvite.SetActive(true);
            }
            else if (inviteLoaded)
            {
                LoadData();
                btnInvite.SetActive(true);
            }
            else if (FB.IsLoggedIn)
            {
                LoadInvitableFriends();
            }
            else
            {
                FB.Login(SocialManager.FACEBOOK_LOGIN_PERMISSON, LoginCallback);
            }


        }

        void Update()
        {
            // Checked every frame, so the panel hides as soon as any fetch sets the static flag.
            if (inviteLoaded) loadingPanel.SetActive(false);
        }

        public void TglSelectAllClickHandler()
        {
            // Partial and Unchecked both switch every row on. Checked switches every row off.
            // Repeated clicks therefore alternate between all and none.
            switch (tglStateSlctAll)
            {
                case ToggleState.Partial:
                case ToggleState.Unchecked:
                    foreach (ListItemInvite listItem in listInvites)
                    {
                        listItem.tglBtn.IsOn = true;
                    }

                    tglStateSlctAll = ToggleState.Checked;
                    ChangeToggleState(ToggleState.Checked);
                    break;
                case ToggleState.Checked:
                    foreach (ListItemInvite listItem in listInvites)
                    {
                        listItem.tglBtn.IsOn = false;
                    }

                    ChangeToggleState(ToggleState.Unchecked);
                    break;
            }
        }

        /// <summary>
        /// Only Partial looks at the rows. It resolves to Checked when every row is on, Unchecked
        /// when every row is off, and Partial only when both kinds exist; for example, one of three
        /// rows on shows sprite 1. With no rows, neither flag is set and nothing changes.
        /// </summary>
        public void ChangeToggleState(ToggleState state)
        {
            switch (state)
            {
                case ToggleState.Unchecked:
                    tglStateSlctAll = state;
                    selectAllSprite.sprite = stateSprites[0];
                    break;
                case ToggleState.Partial:
                    bool isAnyTgl = false;
                    bool isAnyNonTgl = false;
                    foreach (ListItemInvite listItem in listInvites)
                    {
                        if (listItem.tglBtn.IsOn) isAnyTgl = true;
                        else isAnyNonTgl = true;
                    }
                    if (isAnyTgl && isAnyNonTgl)
                    {
                        tglStateSlctAll = state;
                        selectAllSprite.sprite = stateSprites[1];
                    }
                    else if (isAnyTgl) ChangeToggleState(ToggleState.Checked);
                    else if (isAnyNonTgl) ChangeToggleState(ToggleState.Unchecked);
                    break;
                case ToggleState.Checked:
                    tglStateSlctAll = state;
                    selectAllSprite.sprite = stateSprites[2];
                    break;
            }
        }

        #region Load Friends Invitable
        /// <summary>
        /// The offset is read, used for the request, then advanced and saved before the response
        /// arrives. With limit 50, the first call asks for offset 0 and stores 50, so the next call
        /// asks for the next 50 friends.
        /// </summary>
        public void LoadInvitableFriends()
        {
            //Load the next batch of friends
            friendOffset = PlayerPrefs.GetInt(INVITE_OFFSET_KEY, 0);
            string query = string.Format(loadInvitableFriendsString, friendLimit, friendOffset);
            Debug.Log(query);
            FB.API(query, Facebook.HttpMethod.GET, CallBackLoadInvitableFriends);

            //Update the offset that will be used the next time
            friendOffset += friendLimit;
            PlayerPrefs.SetInt(INVITE_OFFSET_KEY, friendOffset);
            PlayerPrefs.Save();
        }

        private void CallBackLoadInvitableFriends(FBResult result)
        {
            Debug.Log(result.Text);
            Dictionary<string, object> jsonObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            // An error or a body with no "data" list loads nothing; the panel is hidden so it does
            // not show loading for ever.
            if (result.Error != null || jsonObject == null || !jsonObject.ContainsKey("data"))
            {
                loadingPanel.SetActive(false);
                return;
            }

            List<object> data = jsonObject["data"] as List<object>;
            for (int i = 0; i < data.Count; i++)
            {

                string fId;
                string fName;
                string picURL;

                // Each entry is read as a dictionary with "id", "name" and "picture" keys. The
                // picture object is turned into a URL by Util.DeserializePictureURLObject.
                fId = Convert.ToString(((Dictionary<string, object>)data[i])["id"]);
                fName = Convert.ToString(((Dictionary<string, object>)data[i])["name"]);
                var objUrls = ((Dictionary<string, object>)data[i])["picture"] as Dictionary<string, object>;
                picURL = Util.DeserializePictureURLObject(objUrls);

                CreateListItemInvite(fId, fName, picURL);
                // The coroutine receives the entry's position i in this page. The callback uses
                // that position to find the row in listInvites.
                StartCoroutine(LoadFPicRoutine(picURL, PicCallBackInvitable, i));

            }

            btnInvite.SetActive(true);
            // The content length is measured again so scrolling covers the rows just added.
            listInviteScrollArea.ContentLength = listInviteScrollArea.MeasureContentLength();
            inviteLoaded = true;
            everythingLoaded = true;

        }
        private void CreateListItemInvite(string id, string fName, string url = "")
        {
            // Passing false to SetParent keeps the prefab's local transform. The y position comes
            // from how many rows already exist: with spacing 1.5, the fourth row (Count 3) lands
            // at y = -4.5.
            ListItemInvite itemInvite = Instantiate(itemInvitePref);
            itemInvite.fId = id;
            itemInvite.picUrl = url;
            itemInvite.txtName.text = fName;
            //set the right parent and instiatiate on its position
            itemInvite.transform.SetParent(listInviteContainer.transform, false);
            itemInvite.transform.localPosition = new Vector3(
                itemInvitePref.transform.localPosition.x,
                listInvites.Count * -itemInviteSpacing,
                0);

            listInvites.Add(itemInvite);
        }

        private delegate void LoadPictureCallback(Texture2D texture, int index);
        private IEnumerator LoadFPicRoutine(string url, LoadPictureCallback Callback, int index)
        {
            // The coroutine waits until the download finishes, then hands its texture and the row
            // index to the callback.
            WWW www = new WWW(url);
            yield return www;

            Callback(www.texture, index);
        }

        private void PicCallBackInvitable(Texture2D texture, int index)
        {

            if (texture == null)
            {
                //if failed to get profile picture then try again
                StartCoroutine(LoadFPicRoutine(listInvites[index].picUrl, PicCallBackInvitable, index));
            }
            else
                listInvites[index].imgPic.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        }
        #endregion
        #region Send invitations

        /// <summary>
        /// Collects the ids of rows that are switched on. The dialog count is the ceiling of count
        /// / 50: 120 ids give 3 dialogs of 50, 50 and 20, and none selected gives 0, so nothing is
        /// sent.
        /// </summary>
        public void SendInvites()
        {
            List<string> lstToSend = new List<string>();

            foreach (ListItemInvite item in listInvites)
            {
                if (item.tglBtn.IsOn)
                {
                    lstToSend.Add(item.fId);
                }
            }

            int dialogCount = (int)Mathf.Ceil((float)lstToSend.Count / 50f);
            CallInvites(lstToSend, dialogCount);
        }

        private void AppRequestSuccessEvent()
        {
            AnalyticsManager.SendEvent("invite-facebook-successful", "Social");
        }

        /// <summary>
        /// Sends the first batch of up to 50 ids, removes them from the list, and opens a request
        /// dialog. The dialog's callback then decrements the count and calls this method again, so
        /// dialogs open one after another rather than all at once.
        /// </summary>
        private void CallInvites(List<string> lstToSend, int dialogCount)
        {
            if (dialogCount > 0)
            {
                string[] toSend;
                if (lstToSend.Count >= 50) toSend = new string[50];
                else toSend = new string[lstToSend.Count];

                for (int j = 0; j < toSend.Length; j++)
                {
                    try
                    {
                        if (lstToSend[j] != null) toSend[j] = lstToSend[j];
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                }
                // Removing the ids just copied makes the next recursive call start at the
                // following batch.
                lstToSend.RemoveRange(0, toSend.Length);

                FB.AppRequest(
                    invMessage,
                    toSend,
                    null,
                    null,
                    null,
                    string.Empty,
                    invTitle,
                    delegate (FBResult FBResult)
                    {
                        bool isCancelled = false;
                        // If the body has no "cancelled" key or does not parse, the exception is
                        // swallowed and the dialog counts as not cancelled. Only the exact string
                        // "True" marks a cancel.
                        Dictionary<string, object> jsonObject = Json.Deserialize(FBResult.Text) as Dictionary<string, object>;

                        try
                        {
                            if (jsonObject["cancelled"] != null && Convert.ToString(jsonObject["cancelled"]).Equals("True"))
                            {
                                isCancelled = true;
                            }
                        }
                        catch
                        {

                        }
                        dialogCount--;


                        // A cancel does not stop the remaining batches. The success event fires
                        // only after the last dialog, and only if that last dialog was not
                        // cancelled.
                        if (dialogCount > 0)
                        {
                            CallInvites(lstToSend, dialogCount);
                        }
                        else if (!isCancelled)
                        {
                            //everything was sent..request done
                            AppRequestSuccessEvent();
                        }
                    }
                );
            }
        }
        #endregion
        # region LoadData
        /// <summary>
        /// Clones every row stored in the static list into this instance's container, copying id,
        /// picture URL, name and sprite, and positions each one by its index. Each list entry is
        /// then replaced, so the list afterwards holds the new rows.
        /// </summary>
        public void LoadData()
        {
            for (int i = 0; i < listInvites.Count; i++)
            {
                ListItemInvite item = Instantiate(itemInvitePref);
                item.AssignValues(listInvites[i].fId, listInvites[i].picUrl, listInvites[i].txtName.text, listInvites[i].imgPic.sprite);
                item.transform.SetParent(listInviteContainer.transform, false);
                item.transform.localPosition = new Vector3(itemInvitePref.transform.localPosition.x, i * -itemInviteSpacing, 0);
                listInvites[i] = item;
            }
            listInviteScrollArea.ContentLength = listInviteScrollArea.MeasureContentLength();
            everythingLoaded = true;
        }
        #endregion
    }
}
