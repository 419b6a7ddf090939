/*
 * Collects device properties, read from SystemInfo and Screen when the object is constructed, and
 * serializes a subset of them to JSON.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 设备信息. 颗粒度较大的信息还是由外部传入.
/// </summary>
public class TJDevice
{
    //设备名称.
    public string DeviceName = SystemInfo.deviceName;
    //设备类型
    public string DeviceType = SystemInfo.deviceType.ToString();
    //设备型号
    public string DeviceMode = SystemInfo.deviceModel;
    //设备udid
    public string DeviceUdid = SystemInfo.deviceUniqueIdentifier;
    //操作系统.
    public string OS = SystemInfo.operatingSystem;
    //设备分辨率
    public string DeviceResolution = Screen.width.ToString() + "*" + Screen.height.ToString();
    //分辨出MAC地址
    public string DeviceMac;
    //网络方式
    public string DeviceNetType;
    //IP
    public string IP = "0.0.0.0";
    //设备内存大小
    public string MemorySize = SystemInfo.systemMemorySize.ToString() + "M";

    private Dictionary<string, string> DeviceInfo;

    public string GetDeviceInfo()
    {
        if (DeviceInfo == null)
        {
            DeviceInfo = new Dictionary<string, string>();
        }

        // The dictionary is filled only on the first call; later changes to the public fields do
        // not appear, because the cached dictionary is reused.
        if (DeviceInfo.Count <= 0)
        {
            Init();
        }

        return MiniJSON.Json.Serialize(DeviceInfo);
    }

    /// <summary>
    /// Runs only when the dictionary is empty, so the Add calls never meet duplicate keys;
    /// DeviceMac, DeviceNetType and IP are not included.
    /// </summary>
    private void Init()
    {
        DeviceInfo.Add("DeviceName", DeviceName);
        DeviceInfo.Add("DeviceType", DeviceType);
        DeviceInfo.Add("DeviceMode", DeviceMode);
        DeviceInfo.Add("DeviceUdid", DeviceUdid);
        DeviceInfo.Add("OS", OS);
        DeviceInfo.Add("DeviceResolution", DeviceResolution);
        DeviceInfo.Add("MemorySize", MemorySize);
    }
}
