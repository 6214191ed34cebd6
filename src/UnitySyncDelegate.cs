/*
 * Android proxy for the named Java interface, which lets Java code call back into C#.
 */
using UnityEngine;

public class UnitySyncDelegate : AndroidJavaProxy {

    public UnitySyncDelegate() : base("com.tabtale.publishingsdk.services.UnitySyncDelegate"){}
}
