/*
 * Renders a number as a row of digit sprites drawn from one of four image sets, and turns a price
 * string that starts with a currency symbol into such a number plus a currency icon.
 * TryUpdateWithPriceString screens the string by its prefix and length, and uses a default string
 * when the check fails. UpdateWithPriceString parses the string and scales decimal prices to
 * hundredths. It then picks the long or short layout and the dotted or plain layout, and calls
 * Setup to fill the digits from the right.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITextGrid : MonoBehaviour {

    /// <summary>
    /// Indexed by digit value 0 to 9, so it needs ten entries in numeric order.
    /// </summary>
    public List<Sprite> sprites;
    public List<Image> digits;
    public List<Image> dotDigits;
    public List<Image> shortDigits;
    public List<Image> dotShortDigits;
    /// <summary>
    /// When true, digits are shown or hidden by toggling their parent object instead of the image
    /// itself.
    /// </summary>
    public bool bAffectParent;

    public GameObject intGroup;
    public GameObject floatGroup;
    public GameObject intShortGroup;
    public GameObject floatShortGroup;

    public List<Sprite> currencyIcons;
    public Image intCurrency;
    public Image floatCurrency;
    public Image intShortCurrency;
    public Image floatShortCurrency;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
    }

    /// <summary>
    /// Writes digits least significant first, from the last slot backwards. For example, 1234
    /// written into six slots puts 4, 3, 2 and 1 in slots 5 to 2 and hides slots 1 and 0. A value
    /// of 0 without a dot shows a single 0.
    /// </summary>
    public void Setup(int value, bool bHaveDot = false, bool bLong = true) {
        bool hidden = false;
        List<Image> images;

        if (bHaveDot && bLong)
            images = dotDigits;
        else if(!bHaveDot && bLong)
            images = digits;
        else if(bHaveDot && !bLong)
            images = dotShortDigits;
        else
            images = shortDigits;

        int length = images.Count;

        for (int d = 0; d < length; d++) {
            int digit = value % 10;
            value /= 10;
            images[length - d - 1].sprite = sprites[digit];

            if(bAffectParent)
                images[length - d - 1].transform.parent.gameObject.SetActive(!hidden);
            else
                images[length - d - 1].gameObject.SetActive(!hidden);

            // Hiding starts from the next slot, so the most significant digit stays visible. With
            // a dot, at least three digits stay shown, so 5 hundredths renders as 0, 0, 5.
            if (value <= 0) {
                if (!bHaveDot)
                    hidden = true;
                else if (d >= 2)
                    hidden = true;
            }
        }
    }

    public void UpdateWithPriceString(string priceString) {
        bool bHaveDot = priceString.Contains(".");

        // Drops the one-character currency symbol; the rest must parse as a number or Parse
        // throws.
        string priceNumString = priceString.Substring(1);
        int price;

        // Decimal prices become rounded hundredths: "$3.99" gives 3.99*100+0.5 = 399.5, which
        // truncates to 399. The invariant culture keeps '.' as the decimal separator.
        if (!bHaveDot)
            price = int.Parse(priceNumString);
        else
            price = (int)(float.Parse(priceNumString, System.Globalization.CultureInfo.InvariantCulture) * 100 + 0.5f);

        // The long layout is used from 1000 up: "$9.99" gives 999 (short) and "$12.99" gives 1299
        // (long).
        bool bLong = price >= 1000;

        // Exactly one of the four groups ends up active, matching the image set that Setup picks
        // from the same two flags.
        intGroup.SetActive(bHaveDot ? false : bLong);
        floatGroup.SetActive(!bHaveDot ? false : bLong);
        intShortGroup.SetActive(!bHaveDot && !bLong);
        floatShortGroup.SetActive(bHaveDot && !bLong);

        Setup(price, bHaveDot, bLong);

        Image theCurrency;
        if(bHaveDot && bLong)
            theCurrency = floatCurrency;
        else if(!bHaveDot && bLong)
            theCurrency = intCurrency;
        else if(bHaveDot && !bLong)
            theCurrency = floatShortCurrency;
        else
            theCurrency = intShortCurrency;

        // Icon index by leading symbol: pound gives 0, yen gives 1, and anything else, including
        // dollar, gives 2.
        if(priceString.StartsWith("￡"))
            theCurrency.sprite = currencyIcons[0];
        else if(priceString.StartsWith("¥"))
            theCurrency.sprite = currencyIcons[1];
        else
            theCurrency.sprite = currencyIcons[2];

        theCurrency.SetNativeSize();
    }

    /// <summary>
    /// Accepts only strings that begin with $, ￡ or ¥ and are within the size limits; any other
    /// input renders defaultString instead, which is not screened itself.
    /// </summary>
    public void TryUpdateWithPriceString(string priceString, string defaultString) {
        if(!priceString.StartsWith("$") && !priceString.StartsWith("￡") && !priceString.StartsWith("¥")) {
            UpdateWithPriceString(defaultString);
            return;
        }

        string priceNumString = priceString.Substring(1);

        bool bHaveDot = priceNumString.Contains(".");
        // A decimal string may have at most three digits before the point and two after it, so
        // "$1234.5" and "$1.999" both fall back to the default.
        if(bHaveDot) {
            int index = priceNumString.IndexOf('.');
            string precost = priceNumString.Substring(0, index);
            string pstcost = priceNumString.Substring(index + 1);

            // sanity check
            // first condition check precost ~ xxx.xx is less or equal to 999
            if(precost.Length > 3 || pstcost.Length > 2){
                UpdateWithPriceString(defaultString);
                return;
            }
            UpdateWithPriceString(priceString);
        }
        else{
            // second condition check precost ~ xxxxx is less or equal to 99999
            if(priceNumString.Length > 5){
                UpdateWithPriceString(defaultString);
                return;
            }
            UpdateWithPriceString(priceString);
        }
    }
}
