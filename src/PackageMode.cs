using cn.bmob.io;

/// <summary>
/// A row of the server table "PackageMode": the price level of each package, one number per
/// package id separated by '|', as SDKManager.SplitPackageList reads it.
/// </summary>
public class PackageMode : BmobTable
{
    public string levelstr;
}
