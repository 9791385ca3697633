/// <summary>
/// Android build settings: the purchase flag's key and the analytics key and channel.
/// </summary>
public class GlobalVariable_Android {
	public static string PrefsBool = "FullVersionUnlocked";
	public static string UmengAppKey = "000000000000000000000000";
	public static string appChannel = "Huawei";
}
