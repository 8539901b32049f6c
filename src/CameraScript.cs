using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraScript : MonoBehaviour
{
    WebCamDevice[] devices;
    string deviceName;
    WebCamTexture wct;
    /// <summary>
    /// Holds the newest camera frame's pixels and is reused from frame to frame.
    /// </summary>
    public Color32[] data;
    public string resultString;
    /// <summary>
    /// True only on frames where the camera delivered a new image.
    /// </summary>
    public bool update;

    public IEnumerator Start()
    {
    // Waits for the user's answer to the camera permission prompt before touching any device.
    yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
    if (Application.HasUserAuthorization(UserAuthorization.WebCam))
    {
    devices = WebCamTexture.devices;
    deviceName = devices[0].name;
    // Requests 640x360 at 15 fps, but the camera may give another size.
    wct = new WebCamTexture(deviceName, 640, 360, 15);
    GetComponent<Renderer>().material.mainTexture=wct;
    wct.Play();
    resultString="no problems";
    }
    else
    {
    resultString="no permission!";
    }
            // Without permission wct stays null, so data is never allocated and Update does
            // nothing.
            if(wct)
            {
              data = new Color32[wct.width*wct.height];
            }
        }
        public void Update()
        {
          if(wct)
          {
            if(wct.didUpdateThisFrame)
            {
              update = true;
              // The texture reports its real size only once the camera's first frame has come.
              if(data.Length != wct.width*wct.height)
              {
                data = new Color32[wct.width*wct.height];
              }
              // Copies the pixels into the existing array rather than allocating a new one.
              wct.GetPixels32(data);
            }
            else
            {
              update = false;
            }
          }
        }
}
