/*
 * Wraps a Java object from an Android library so managed code can construct it inside a
 * RelativeLayout, read and write its public fields, and call its methods. Every field and method
 * access goes by name and JNI signature through the shared _members table, which turns each
 * managed call into a JNI call on the Java object behind Handle. Each virtual method is paired
 * with a Get...Handler factory and an n_... static callback, so that when Java calls the method on
 * a managed subclass, the call is routed back into the managed override. The class keeps no
 * managed copy of any field, so every property read fetches a fresh value from Java.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Rentania.Humansdk;

[global::Android.Runtime.Register("com/rentania/humansdk/HKHuman", DoNotGenerateAcw = true)]
public class HKHuman : global::Java.Lang.Object
{
	/// <summary>
	/// Resolves the Java class by its JNI name and caches field and method IDs for every member
	/// below. A name or signature string that does not match the Java class fails as a Java
	/// exception only when that member is used.
	/// </summary>
	private static readonly JniPeerMembers _members = new XAPeerMembers("com/rentania/humansdk/HKHuman", typeof(HKHuman));

	/// <summary>
	/// Delegates for Java-to-managed callbacks, one per virtual method. Each is built lazily by its
	/// Get...Handler and then reused, so it stays null until the runtime asks for that handler.
	/// </summary>
	private static Delegate? cb_disableInput;
	private static Delegate? cb_enableInput;
	private static Delegate? cb_findModel_Ljava_lang_String_;
	private static Delegate? cb_load_Ljava_lang_String_;
	private static Delegate? cb_setInterface_Lcom_rentania_humansdk_HKHumanInterface_;
	private static Delegate? cb_unload;

	/// <summary>
	/// Raw JNI class handle of the Java class, for other binding code in the assembly that needs
	/// the jclass.
	/// </summary>
	internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	public override JniPeerMembers JniPeerMembers => _members;

	/// <summary>
	/// Java.Interop compares the object's runtime type with ThresholdType when it calls into Java.
	/// This decides whether the call dispatches virtually or nonvirtually, so a managed override
	/// that calls base does not recurse back into itself.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType => _members.ManagedPeerType;

	/// <summary>
	/// The getter reads the Java field on every access and wraps the result with TransferLocalRef,
	/// so the wrapper takes ownership of the local reference and releases it. A null Java field
	/// yields null.
	/// </summary>
	[global::Android.Runtime.Register("annotations")]
	public HKAnnotations? Annotations
	{
		get
		{
			return global::Java.Lang.Object.GetObject<HKAnnotations>(_members.InstanceFields.GetObjectValue("annotations.Lcom/rentania/humansdk/HKAnnotations;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			// The setter makes a temporary local reference, which is zero for null and so stores
			// null in the field. It hands the reference to SetValue and deletes it in finally; the
			// Java field holds its own reference, so deleting the local one leaves the field set.
			IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
			try
			{
				_members.InstanceFields.SetValue("annotations.Lcom/rentania/humansdk/HKAnnotations;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	/// <summary>
	/// Exposes the Java ArrayList field as a non-generic IList. The setter converts the managed
	/// list into a Java list handle before storing it, and frees that handle afterwards.
	/// </summary>
	[global::Android.Runtime.Register("apiEvents")]
	public global::System.Collections.IList? ApiEvents
	{
		get
		{
			return global::Android.Runtime.JavaList.FromJniHandle(_members.InstanceFields.GetObjectValue("apiEvents.Ljava/util/ArrayList;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle(value);
			try
			{
				_members.InstanceFields.SetValue("apiEvents.Ljava/util/ArrayList;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	/// <summary>
	/// Uses the same list conversion as ApiEvents, against a separate Java field.
	/// </summary>
	[global::Android.Runtime.Register("apiFunctions")]
	public global::System.Collections.IList? ApiFunctions
	{
		get
		{
			return global::Android.Runtime.JavaList.FromJniHandle(_members.InstanceFields.GetObjectValue("apiFunctions.Ljava/util/ArrayList;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle(value);
			try
			{
				_members.InstanceFields.SetValue("apiFunctions.Ljava/util/ArrayList;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	/// <summary>
	/// Camera, Scene, Timeline and Ui follow the Annotations pattern, each reading and writing a
	/// field typed with its own wrapper class.
	/// </summary>
	[global::Android.Runtime.Register("camera")]
	public HKCamera? Camera
	{
		get
		{
			return global::Java.Lang.Object.GetObject<HKCamera>(_members.InstanceFields.GetObjectValue("camera.Lcom/rentania/humansdk/HKCamera;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
			try
			{
				_members.InstanceFields.SetValue("camera.Lcom/rentania/humansdk/HKCamera;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	[global::Android.Runtime.Register("scene")]
	public HKScene? Scene
	{
		get
		{
			return global::Java.Lang.Object.GetObject<HKScene>(_members.InstanceFields.GetObjectValue("scene.Lcom/rentania/humansdk/HKScene;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
			try
			{
				_members.InstanceFields.SetValue("scene.Lcom/rentania/humansdk/HKScene;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	[global::Android.Runtime.Register("timeline")]
	public HKTimeline? Timeline
	{
		get
		{
			return global::Java.Lang.Object.GetObject<HKTimeline>(_members.InstanceFields.GetObjectValue("timeline.Lcom/rentania/humansdk/HKTimeline;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
			try
			{
				_members.InstanceFields.SetValue("timeline.Lcom/rentania/humansdk/HKTimeline;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	[global::Android.Runtime.Register("ui")]
	public HKUI? Ui
	{
		get
		{
			return global::Java.Lang.Object.GetObject<HKUI>(_members.InstanceFields.GetObjectValue("ui.Lcom/rentania/humansdk/HKUI;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
			try
			{
				_members.InstanceFields.SetValue("ui.Lcom/rentania/humansdk/HKUI;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	/// <summary>
	/// GetString copies the Java string into a new managed string and frees the local reference.
	/// NewString makes a new Java string, or a zero handle for null, and the finally block deletes
	/// it after the store.
	/// </summary>
	[global::Android.Runtime.Register("version")]
	public string? Version
	{
		get
		{
			return JNIEnv.GetString(_members.InstanceFields.GetObjectValue("version.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			IntPtr native_value = JNIEnv.NewString(value);
			try
			{
				_members.InstanceFields.SetValue("version.Ljava/lang/String;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	/// <summary>
	/// Exposes the Java Map field as a non-generic IDictionary. The setter converts a managed
	/// dictionary to a Java map handle and deletes that handle once the field is set.
	/// </summary>
	[global::Android.Runtime.Register("webGlInfo")]
	public global::System.Collections.IDictionary? WebGlInfo
	{
		get
		{
			return global::Android.Runtime.JavaDictionary.FromJniHandle(_members.InstanceFields.GetObjectValue("webGlInfo.Ljava/util/Map;", this).Handle, JniHandleOwnership.TransferLocalRef);
		}
		set
		{
			IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle(value);
			try
			{
				_members.InstanceFields.SetValue("webGlInfo.Ljava/util/Map;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_value);
			}
		}
	}

	/// <summary>
	/// The runtime uses this constructor to wrap a Java object that already exists, for example
	/// when GetObject meets an instance that has no managed peer yet. The transfer value says
	/// whether the wrapper takes over the incoming reference.
	/// </summary>
	protected HKHuman(IntPtr javaReference, JniHandleOwnership transfer)
		: base(javaReference, transfer)
	{
	}

	/// <summary>
	/// Creates the Java object with the given container as its constructor argument.
	/// </summary>
	[global::Android.Runtime.Register(".ctor", "(Landroid/widget/RelativeLayout;)V", "")]
	public unsafe HKHuman(global::Android.Widget.RelativeLayout container)
		: base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Handle is already set when the Java side created this object first and the runtime is
		// attaching this managed peer. The Java constructor must not run a second time.
		if (base.Handle != IntPtr.Zero)
		{
			return;
		}
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			// A null container becomes a zero handle here rather than throwing on the managed
			// side.
			__args[0] = new JniArgumentValue(container == null ? IntPtr.Zero : container.Handle);
			// GetType() lets a managed subclass get an instance of its own Java class. For such a
			// subclass the object is only allocated here, and its Java constructor runs in
			// FinishCreateInstance after SetHandle, so overrides called from that constructor
			// already find this peer.
			JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("(Landroid/widget/RelativeLayout;)V", GetType(), __args);
			SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("(Landroid/widget/RelativeLayout;)V", this, __args);
		}
		finally
		{
			// Keeps the container wrapper reachable until the JNI calls have used its raw handle,
			// so garbage collection cannot release the Java reference mid-call.
			GC.KeepAlive(container);
		}
	}

	[global::Android.Runtime.Register(".ctor", "(Landroid/widget/RelativeLayout;Ljava/util/HashMap;)V", "")]
	public unsafe HKHuman(global::Android.Widget.RelativeLayout container, global::System.Collections.Generic.IDictionary<HumanUIOptions, global::Java.Lang.Boolean?> uiOptionsMap)
		: base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		if (base.Handle != IntPtr.Zero)
		{
			return;
		}
		// Copies the managed dictionary into a new Java HashMap, which the Java signature
		// requires, before construction starts. That local reference is deleted in finally once
		// the constructor has returned or thrown.
		IntPtr native_uiOptionsMap = global::Android.Runtime.JavaDictionary<HumanUIOptions, global::Java.Lang.Boolean>.ToLocalJniHandle(uiOptionsMap!);
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[2];
			__args[0] = new JniArgumentValue(container == null ? IntPtr.Zero : container.Handle);
			__args[1] = new JniArgumentValue(native_uiOptionsMap);
			JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("(Landroid/widget/RelativeLayout;Ljava/util/HashMap;)V", GetType(), __args);
			SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("(Landroid/widget/RelativeLayout;Ljava/util/HashMap;)V", this, __args);
		}
		finally
		{
			JNIEnv.DeleteLocalRef(native_uiOptionsMap);
			GC.KeepAlive(container);
			GC.KeepAlive(uiOptionsMap);
		}
	}

	/// <summary>
	/// The Register attribute on DisableInput names this method as its handler. The delegate is
	/// built once and cached, and CreateDelegate wraps n_DisableInput so a managed exception is
	/// passed back to Java rather than crossing JNI unhandled.
	/// </summary>
	private static Delegate GetDisableInputHandler()
	{
		if (cb_disableInput == null)
		{
			cb_disableInput = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_DisableInput));
		}
		return cb_disableInput;
	}

	/// <summary>
	/// Java-to-managed entry point. It finds the managed peer with DoNotTransfer, because the
	/// reference belongs to the JNI caller's frame, then calls the virtual method so any managed
	/// override runs.
	/// </summary>
	private static void n_DisableInput(IntPtr jnienv, IntPtr native__this)
	{
		global::Java.Lang.Object.GetObject<HKHuman>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.DisableInput();
	}

	/// <summary>
	/// Calls disableInput() on the Java object. The method takes no arguments, so the argument
	/// pointer is null; EnableInput below works the same way.
	/// </summary>
	[global::Android.Runtime.Register("disableInput", "()V", "GetDisableInputHandler")]
	public virtual unsafe void DisableInput()
	{
		_members.InstanceMethods.InvokeVirtualVoidMethod("disableInput.()V", this, null);
	}

	private static Delegate GetEnableInputHandler()
	{
		if (cb_enableInput == null)
		{
			cb_enableInput = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_EnableInput));
		}
		return cb_enableInput;
	}

	private static void n_EnableInput(IntPtr jnienv, IntPtr native__this)
	{
		global::Java.Lang.Object.GetObject<HKHuman>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.EnableInput();
	}

	[global::Android.Runtime.Register("enableInput", "()V", "GetEnableInputHandler")]
	public virtual unsafe void EnableInput()
	{
		_members.InstanceMethods.InvokeVirtualVoidMethod("enableInput.()V", this, null);
	}

	private static Delegate GetFindModel_Ljava_lang_String_Handler()
	{
		if (cb_findModel_Ljava_lang_String_ == null)
		{
			cb_findModel_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_FindModel_Ljava_lang_String_));
		}
		return cb_findModel_Ljava_lang_String_;
	}

	/// <summary>
	/// Converts the Java string to a managed string and calls the managed FindModel. It then copies
	/// the returned managed array into a new Java array, whose handle goes back to Java as the
	/// return value.
	/// </summary>
	private static IntPtr n_FindModel_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_ICD)
	{
		HKHuman human = global::Java.Lang.Object.GetObject<HKHuman>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? icd = JNIEnv.GetString(native_ICD, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.NewArray<HKModel>(human.FindModel(icd)!);
	}

	/// <summary>
	/// Passes ICD as a new Java string, or a zero handle for null, and copies the returned Java
	/// array into a managed HKModel array. TransferLocalRef lets GetArray free the array's local
	/// reference, and the string's reference is freed in finally even if Java throws.
	/// </summary>
	[global::Android.Runtime.Register("findModel", "(Ljava/lang/String;)[Lcom/rentania/humansdk/HKModel;", "GetFindModel_Ljava_lang_String_Handler")]
	public virtual unsafe HKModel?[]? FindModel(string? ICD)
	{
		IntPtr native_ICD = JNIEnv.NewString(ICD);
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(native_ICD);
			JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("findModel.(Ljava/lang/String;)[Lcom/rentania/humansdk/HKModel;", this, __args);
			return (HKModel?[]?)JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(HKModel));
		}
		finally
		{
			JNIEnv.DeleteLocalRef(native_ICD);
		}
	}

	private static Delegate GetLoad_Ljava_lang_String_Handler()
	{
		if (cb_load_Ljava_lang_String_ == null)
		{
			cb_load_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_Load_Ljava_lang_String_));
		}
		return cb_load_Ljava_lang_String_;
	}

	/// <summary>
	/// Converts the incoming Java string without taking ownership of it and forwards it to the
	/// virtual Load.
	/// </summary>
	private static void n_Load_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_modelId)
	{
		HKHuman human = global::Java.Lang.Object.GetObject<HKHuman>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? modelId = JNIEnv.GetString(native_modelId, JniHandleOwnership.DoNotTransfer);
		human.Load(modelId);
	}

	/// <summary>
	/// Passes modelId as a temporary Java string, which is deleted in finally once the Java call
	/// returns or throws.
	/// </summary>
	[global::Android.Runtime.Register("load", "(Ljava/lang/String;)V", "GetLoad_Ljava_lang_String_Handler")]
	public virtual unsafe void Load(string? modelId)
	{
		IntPtr native_modelId = JNIEnv.NewString(modelId);
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(native_modelId);
			_members.InstanceMethods.InvokeVirtualVoidMethod("load.(Ljava/lang/String;)V", this, __args);
		}
		finally
		{
			JNIEnv.DeleteLocalRef(native_modelId);
		}
	}

	private static Delegate GetSetInterface_Lcom_rentania_humansdk_HKHumanInterface_Handler()
	{
		if (cb_setInterface_Lcom_rentania_humansdk_HKHumanInterface_ == null)
		{
			cb_setInterface_Lcom_rentania_humansdk_HKHumanInterface_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_SetInterface_Lcom_rentania_humansdk_HKHumanInterface_));
		}
		return cb_setInterface_Lcom_rentania_humansdk_HKHumanInterface_;
	}

	/// <summary>
	/// Wraps the incoming Java interface object with DoNotTransfer, since the caller owns the
	/// reference, and passes it to the virtual SetInterface.
	/// </summary>
	private static void n_SetInterface_Lcom_rentania_humansdk_HKHumanInterface_(IntPtr jnienv, IntPtr native__this, IntPtr native_bodyInterface)
	{
		HKHuman human = global::Java.Lang.Object.GetObject<HKHuman>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		IHKHumanInterface? bodyInterface = global::Java.Lang.Object.GetObject<IHKHumanInterface>(native_bodyInterface, JniHandleOwnership.DoNotTransfer);
		human.SetInterface(bodyInterface);
	}

	[global::Android.Runtime.Register("setInterface", "(Lcom/rentania/humansdk/HKHumanInterface;)V", "GetSetInterface_Lcom_rentania_humansdk_HKHumanInterface_Handler")]
	public virtual unsafe void SetInterface(IHKHumanInterface? bodyInterface)
	{
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			// The cast to Java.Lang.Object requires bodyInterface to be Java-backed. A managed
			// class that implements IHKHumanInterface without deriving from Java.Lang.Object
			// throws InvalidCastException here. Null is sent as a zero handle.
			__args[0] = new JniArgumentValue(bodyInterface == null ? IntPtr.Zero : ((global::Java.Lang.Object)bodyInterface).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("setInterface.(Lcom/rentania/humansdk/HKHumanInterface;)V", this, __args);
		}
		finally
		{
			// Keeps the interface wrapper alive until Java has received its handle.
			GC.KeepAlive(bodyInterface);
		}
	}

	private static Delegate GetUnloadHandler()
	{
		if (cb_unload == null)
		{
			cb_unload = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_Unload));
		}
		return cb_unload;
	}

	private static void n_Unload(IntPtr jnienv, IntPtr native__this)
	{
		global::Java.Lang.Object.GetObject<HKHuman>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Unload();
	}

	/// <summary>
	/// Calls unload() on the Java object with no arguments. Its handler pair above routes Java
	/// calls back to a managed override.
	/// </summary>
	[global::Android.Runtime.Register("unload", "()V", "GetUnloadHandler")]
	public virtual unsafe void Unload()
	{
		_members.InstanceMethods.InvokeVirtualVoidMethod("unload.()V", this, null);
	}
}
