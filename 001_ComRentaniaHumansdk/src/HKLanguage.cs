/*
 * Exposes a Java enum of languages to managed code as a sealed wrapper class. Each named property
 * reads the matching static field of the Java enum on every access. Values and ValueOf call the
 * enum's static methods, and Code calls an instance method on a single constant; no result is
 * cached on the managed side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Rentania.Humansdk;

[global::Android.Runtime.Register("com/rentania/humansdk/HKLanguage", DoNotGenerateAcw = true)]
public sealed class HKLanguage : global::Java.Lang.Enum
{
	/// <summary>
	/// Resolves the Java enum class by JNI name, and every static field and method below is looked
	/// up through it.
	/// </summary>
	private static readonly JniPeerMembers _members = new XAPeerMembers("com/rentania/humansdk/HKLanguage", typeof(HKLanguage));

	internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	public override JniPeerMembers JniPeerMembers => _members;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType => _members.ManagedPeerType;

	/// <summary>
	/// Each constant property fetches its static field anew and wraps it. The wrapper takes
	/// ownership of the returned local reference and releases it.
	/// </summary>
	[global::Android.Runtime.Register("CHINESE")]
	public static HKLanguage? Chinese => global::Java.Lang.Object.GetObject<HKLanguage>(_members.StaticFields.GetObjectValue("CHINESE.Lcom/rentania/humansdk/HKLanguage;").Handle, JniHandleOwnership.TransferLocalRef);

	[global::Android.Runtime.Register("ENGLISH")]
	public static HKLanguage? English => global::Java.Lang.Object.GetObject<HKLanguage>(_members.StaticFields.GetObjectValue("ENGLISH.Lcom/rentania/humansdk/HKLanguage;").Handle, JniHandleOwnership.TransferLocalRef);

	[global::Android.Runtime.Register("FRENCH")]
	public static HKLanguage? French => global::Java.Lang.Object.GetObject<HKLanguage>(_members.StaticFields.GetObjectValue("FRENCH.Lcom/rentania/humansdk/HKLanguage;").Handle, JniHandleOwnership.TransferLocalRef);

	[global::Android.Runtime.Register("GERMAN")]
	public static HKLanguage? German => global::Java.Lang.Object.GetObject<HKLanguage>(_members.StaticFields.GetObjectValue("GERMAN.Lcom/rentania/humansdk/HKLanguage;").Handle, JniHandleOwnership.TransferLocalRef);

	[global::Android.Runtime.Register("ITALIAN")]
	public static HKLanguage? Italian => global::Java.Lang.Object.GetObject<HKLanguage>(_members.StaticFields.GetObjectValue("ITALIAN.Lcom/rentania/humansdk/HKLanguage;").Handle, JniHandleOwnership.TransferLocalRef);

	[global::Android.Runtime.Register("JAPANESE")]
	public static HKLanguage? Japanese => global::Java.Lang.Object.GetObject<HKLanguage>(_members.StaticFields.GetObjectValue("JAPANESE.Lcom/rentania/humansdk/HKLanguage;").Handle, JniHandleOwnership.TransferLocalRef);

	[global::Android.Runtime.Register("PORTUGUESE")]
	public static HKLanguage? Portuguese => global::Java.Lang.Object.GetObject<HKLanguage>(_members.StaticFields.GetObjectValue("PORTUGUESE.Lcom/rentania/humansdk/HKLanguage;").Handle, JniHandleOwnership.TransferLocalRef);

	[global::Android.Runtime.Register("SPANISH")]
	public static HKLanguage? Spanish => global::Java.Lang.Object.GetObject<HKLanguage>(_members.StaticFields.GetObjectValue("SPANISH.Lcom/rentania/humansdk/HKLanguage;").Handle, JniHandleOwnership.TransferLocalRef);

	/// <summary>
	/// The constructor is internal, so managed code cannot create new constants; only the runtime
	/// wraps existing Java enum objects.
	/// </summary>
	internal HKLanguage(IntPtr javaReference, JniHandleOwnership transfer)
		: base(javaReference, transfer)
	{
	}

	/// <summary>
	/// Calls Java's values(), which returns a fresh array in the enum's declaration order. The
	/// array is copied into a managed array, and TransferLocalRef frees the Java array's local
	/// reference.
	/// </summary>
	[Register("values", "()[Lcom/rentania/humansdk/HKLanguage;", "")]
	public unsafe static HKLanguage?[]? Values()
	{
		return (HKLanguage?[]?)JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod("values.()[Lcom/rentania/humansdk/HKLanguage;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof(HKLanguage));
	}

	/// <summary>
	/// Java's valueOf matches the exact constant name, such as "ENGLISH" for English, and throws
	/// for null or a name that matches no constant. The temporary Java string is deleted in finally
	/// even when it throws.
	/// </summary>
	[Register("valueOf", "(Ljava/lang/String;)Lcom/rentania/humansdk/HKLanguage;", "")]
	public unsafe static HKLanguage? ValueOf(string? name)
	{
		IntPtr native_name = JNIEnv.NewString(name);
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(native_name);
			JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/rentania/humansdk/HKLanguage;", __args);
			return global::Java.Lang.Object.GetObject<HKLanguage>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		finally
		{
			JNIEnv.DeleteLocalRef(native_name);
		}
	}

	/// <summary>
	/// Calls code() on this constant with abstract, always virtual, dispatch, so whichever body the
	/// Java constant's class provides runs. The Java string result is copied to a managed string,
	/// and a null result gives null.
	/// </summary>
	[Register("code", "()Ljava/lang/String;", "")]
	public unsafe string? Code()
	{
		return JNIEnv.GetString(_members.InstanceMethods.InvokeAbstractObjectMethod("code.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
	}
}
