/*
 * Shows the player's stamina on a loading screen and refreshes it once per second. Start caches
 * the maximum and recovery values and then starts UpdateStamina. Each UpdateStamina pass redraws
 * the heart, the count and the info text, waits one second and starts the next pass, so the
 * display keeps looping while the object is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UILoadingHeart : MonoBehaviour {
    public Text staminaText;
    public Text staminaInfo;
    public Image plusImage;
    public Button StaminaButton;
    public Image Heart;
    public Image InfiniteHeart;
    private int maxStamina;
    private int staminaRecover;

    void Start() {
        maxStamina = GameValueManager.Instance.GetValue(11).Value;
        staminaRecover = GameValueManager.Instance.GetValue(3).Value;
        StartCoroutine(this.UpdateStamina());
    }

    void Update() {
    }

    /// <summary>
    /// Normal stamina shows the count, with "Full" once it reaches maxStamina and otherwise the
    /// next recovery time. With unlimited stamina, the infinite heart replaces the normal one and
    /// the count text is cleared.
    /// </summary>
    IEnumerator UpdateStamina() {
        bool bHideButton = false;

        float countScale = 1.0f;

        bool bHaveUnlimited = UserStatusManager.Instance.HaveUnlimitedStamina();
        Heart.gameObject.SetActive(!bHaveUnlimited);
        InfiniteHeart.gameObject.SetActive(bHaveUnlimited);

        if (!bHaveUnlimited) {
            int numStamina = UserItemManager.Instance.GetCount(4);
            staminaText.text = numStamina.ToString();
            if (numStamina >= maxStamina) {
                bHideButton = true;
                staminaInfo.text = "Full";
            }
            else {
                staminaInfo.text = UserStatusManager.Instance.GetNextStaminaTime(maxStamina, staminaRecover);
            }
        }
        else {
            bHideButton = true;
            staminaText.text = string.Empty;

            countScale = 1.6f;

            //顯示無限資訊
            System.TimeSpan diffTime;
            System.DateTime date = System.DateTime.MinValue;

            // The stored ticks, counted from DateTime.MinValue, give the time unlimited stamina
            // ends. Subtracting the unbiased current time leaves the span that remains.
            diffTime = date.AddTicks(UserStatusManager.Instance.GetUnlimitedStaminaTicks()) - UnbiasedTime.Instance.Now();

            if (diffTime.TotalHours >= 1) {
                // The truncated hour count plus one rounds up, so 2.5 hours left shows "3h". Under
                // an hour the text is mm:ss, so 7 minutes 5 seconds shows "07:05".
                staminaInfo.text = ((int)diffTime.TotalHours + 1).ToString() + "h";
            }
            else {
                staminaInfo.text = string.Format("{0:00}", diffTime.Minutes) + ":" + string.Format("{0:00}", diffTime.Seconds);
            }
        }

        yield return new WaitForSeconds(1.0f);
        // Each pass starts the next one, so the refresh runs until Unity stops this behaviour's
        // coroutines, as when the object is deactivated or destroyed.
        StartCoroutine(this.UpdateStamina());
    }
}
