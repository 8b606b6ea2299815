/*
 * A phone-number purchase form for the "sg_mobilepoint" channel. OnGetVerificationCode sends a GET
 * to the SMS-code endpoint and saves the reply's order ids in mOrderIDs. OnOK then posts a JSON
 * body with ins, phone, code and those orders to the consume endpoint, using a blocking
 * HttpWebRequest. The first successful order id goes to GameData.SendBuyMobileProduct.
 * OnGetVerificationCode must succeed before OnOK, because OnOK uses the phone number and order ids
 * stored by that step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SimpleJSON;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;

public class UIMobilePoint : UIBase<UIMobilePoint>
{
    /// <summary>
    /// This key is looked up in PurchasingProduct.ChannelSpecials to decide whether the title shows
    /// the price.
    /// </summary>
    public static string CHANNEL_NAME = "sg_mobilepoint";

    private UIMobilePointComponent mComponent;
    
    /// <summary>
    /// Filled from the verification reply, and cleared each time a new code is requested.
    /// </summary>
    private readonly List<string> mOrderIDs = new List<string>();
    /// <summary>
    /// Saved when the code is requested; OnOK sends this value, not what is in the input field at
    /// that moment.
    /// </summary>
    private string mPhoneNumber = string.Empty;
    private string mVerificationCode = string.Empty;

    /// <summary>
    /// IP and INS stay null if their parameters are missing, and string.Format then inserts nothing
    /// in their place.
    /// </summary>
    private string IP { get; set; }
    private string INS { get; set; }

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UIMobilePointComponent>();

        mComponent.ButtonOK.SetCallback(OnOK);
        mComponent.ButtonCancel.SetCallback(OnCancel);
        mComponent.ButtonGetVerificationCode.SetCallback(OnGetVerificationCode);

        if (GameData.PurchasingProduct.ChannelSpecials.ContainsKey(CHANNEL_NAME))
        {
            mComponent.LabelTitle.text = GameData.PurchasingProduct.PriceText;
        }
        else
        {
            mComponent.LabelTitle.text = string.Empty;
        }

        // The mask appears after 0.2 seconds; Invoke finds showMask by its name string.
        Invoke("showMask", 0.2f);
    }

    protected override void InitData()
    {
        if (GameData.DParameters.ContainsKey("MobilePointIP"))
        {
            IP = GameData.DParameters["MobilePointIP"];
        }

        if (GameData.DParameters.ContainsKey("MobilePointINS"))
        {
            INS = GameData.DParameters["MobilePointINS"];
        }
    }

    void showMask()
    {
        mComponent.Mask.SetActive(true);
    }
    
    public void OnGetVerificationCode()
    {
        if (string.IsNullOrEmpty(mComponent.InputPhoneNumber.value))
        {
            UIHint.Get.ShowHint(TextConst.S(1175), EHint.Warn);
            return;
        }
        
        // The list is cleared before the request, so a failed or rejected reply leaves it empty.
        mOrderIDs.Clear();

        mPhoneNumber = mComponent.InputPhoneNumber.value;
        var url =
            string.Format("http://{0}/api/single/smscode?ins={1}&phone={2}",
                IP,
                INS,
                mPhoneNumber);

        // With no form, sendRequest makes a GET request.
        sendRequest(url, onWaitVerificationCode, null, null);
    }
    
    public void OnOK()
    {
        if (string.IsNullOrEmpty(mComponent.InputPhoneNumber.value))
        {
            UIHint.Get.ShowHint(TextConst.S(1175), EHint.Warn);
            return;
        }

        if (string.IsNullOrEmpty(mComponent.InputVerificationCode.value))
        {
            UIHint.Get.ShowHint(TextConst.S(1176), EHint.Warn);
            return;
        }

        mVerificationCode = mComponent.InputVerificationCode.value;

        var url = string.Format("http://{0}/api/single/consume", IP);
        var cs = new TConsume();
        cs.ins = INS;
        cs.phone = mPhoneNumber;
        cs.key = mVerificationCode;
        // The order array mirrors mOrderIDs and is empty if the code reply listed no orders.
        cs.orderList = new TOrder[mOrderIDs.Count];
        for (var i = 0; i < mOrderIDs.Count; i++)
        {
            cs.orderList[i] = new TOrder(mOrderIDs[i]);
        }

        // The field names of TConsume and TOrder become the JSON keys, for example
        // {"ins":..,"phone":..,"key":..,"orderList":[{"order_id":..}]}.
        var postData = JsonConvert.SerializeObject(cs);
        // sendWebRequest blocks the calling thread until the server answers or the request fails.
        sendWebRequest(url, postData, onWaitConsume);
    }

    private class TConsume
    {
        public string ins;
        public string phone;
        public string key;
        public TOrder[] orderList;
    }

    private class TOrder
    {
        public string order_id;
        public TOrder(string id)
        {
            order_id = id;
        }
    }

    public void OnCancel()
    {
        Visible = false;
    }

    private void onWaitVerificationCode(bool ok, WWW www)
    {
        if (ok)
        {
            if (string.IsNullOrEmpty(www.text))
            {
                Debug.LogWarning("Response is empty.");
                return;
            }

            var json = JSON.Parse(www.text);
            if (json == null)
            {
                Debug.LogWarning("Parse Json failed.");
                return;
            }
            try
            {                
                var result = json["resultCode"].AsInt;
                // Any result code other than 200 is dropped without a log or a hint.
                if (result != 200)
                {
                    return;
                }
                var dataNode = json["data"];
                for (var index = 0; index < dataNode.Count; index++)
                {
                    // Each element of data adds its order_id, in the order the server listed them.
                    var orderID = (string)dataNode[index]["order_id"];
                    mOrderIDs.Add(orderID);
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Parse Json exception: {0}", e.Message);
            }
        }
        else
        {
            // On a failed request only a log line is written; mOrderIDs stays empty.
            Debug.LogFormat("onGetVerificationCode, text:{0}, error:{1}", www.text, www.error);
        }
    }

    private void onWaitConsume(bool ok, string text)
    {
        if (ok)
        {
            if (string.IsNullOrEmpty(text))
            {
                Debug.LogWarning("Response is empty.");
                return;
            }

            try
            {
                var json = JSON.Parse(text);
                if (json == null)
                {
                    Debug.LogWarning("Parse Json failed.");
                    return;
                }
                var resultCode = json["resultCode"].AsInt;
                if (resultCode != 200)
                {
                    // The server's result code is formatted into the warning hint.
                    UIHint.Get.ShowHint(string.Format(TextConst.S(1178), resultCode), EHint.Warn);
                    return;
                }
                var dataNode = json["data"];
                if (dataNode == null)
                {
                    Debug.LogWarning("Parse Json failed.");
                    return;
                }

                var successfulNode = dataNode["successful"];
                if (successfulNode == null)
                {
                    Debug.LogWarning("Parse Json failed.");
                    return;
                }

                var count = successfulNode["count"].AsInt;
                // A successful count of zero only logs; nothing is bought.
                if (count == 0)
                {
                    Debug.Log("MobilePoint Consume failed.");
                    return;
                }

                var successfulRecords = successfulNode["records"];
                if (successfulRecords == null)
                {
                    Debug.LogWarning("Parse Json failed.");
                    return;
                }

                // Only the first successful record's order id is used.
                var orderID = (string)successfulRecords[0]["order_id"];
                if (string.IsNullOrEmpty(orderID))
                {
                    UIHint.Get.ShowHint(TextConst.S(1179), EHint.Warn);
                }

                GameData.SendBuyMobileProduct(orderID, mPhoneNumber);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Parse Json exception: {0}", e.Message);
            }
        }
    }
    
    private void sendWebRequest(string url, string postData, BoolWebCallback callback)
    {
        var request = (HttpWebRequest)WebRequest.Create(url);
        request.ContentType = "application/json";
        request.Method = "POST";
        // Opening and writing the request stream happen outside the try, so errors there reach
        // OnOK's caller and not the callback.
        using (var writer = new StreamWriter(request.GetRequestStream()))
        {
            writer.Write(postData);
            writer.Flush();
            writer.Close();
        }
        var ok= false;
        try
        {
            var response = (HttpWebResponse)request.GetResponse();
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var text = reader.ReadToEnd();
                // ok turns true once the body has been read; an exception thrown by the callback
                // is logged and not reported as a failure.
                ok = true;
                try
                {
                    if (callback != null)
                    {
                        callback(ok, text);
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogFormat("Get http response exception:{0}", e.Message);
            if (callback != null)
            {
                // Any network or HTTP error calls the callback with false and an empty string.
                callback(ok, string.Empty);
            }
        }
    }

    private void sendRequest(string url, BoolWWWCallback callback, WWWForm form = null, Hashtable header = null)
    {
        // With no network, the method returns without ever calling the callback.
        if (!Singleton<NetworkMgr>.Get.CheckNetwork())
        {
            return;
        }
        
        WWW getData = null;
        if (form == null)
        {
            getData = new WWW(url);
        }
        else
        {
            // A form turns the request into a POST, with headers if any are given.
            getData = header == null ? new WWW(url, form.data) : new WWW(url, form.data, header);
        }

        StartCoroutine(onResponse(getData, callback));
    }

    IEnumerator onResponse(WWW www, BoolWWWCallback callback)
    {
        // The coroutine waits until the download has finished before checking it.
        yield return www;
        bool ok = false;
        if (checkResponse(www))
        {
            ok = true;
        }

        try
        {
            if (callback != null)
            {
                callback(ok, www);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
        // www is disposed right after the callback, so the callback must not keep it for later
        // use.
        www.Dispose();
    }

    private bool checkResponse(WWW www)
    {
        // The response is good only if there is no error and the body does not contain "{err:";
        // every error string leads to false.
        if (string.IsNullOrEmpty(www.error))
        {
            if (www.text.Contains("{err:"))
            {
                var error = www.text.Substring(6, www.text.Length - 7);
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (www.error.Contains("Connection timed out")
                || www.error.Contains("404 Not Found"))
            {

            }
            else if (www.error.Contains("Failed to connect to")
                     || www.error.Contains("couldn't connect to host")
                     || www.error.Contains("Couldn't resolve host"))
            {

            }
            else if (www.error.Contains("java")
                     || www.error.Contains("parse")
                     || www.error.Contains("key")
                     || www.error.Contains("host")
                     || www.error.Contains("time out")
                     || www.error.Contains("request")
                     || www.error.Contains("connect")
                     || www.error.Contains("Connection")
                     || www.error == "Empty reply from server")
            {

            }
        }
        return false;
    }
}
