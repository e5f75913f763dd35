/*
 * Lets C# code use a Java object through JNI. Each property reads or writes one instance field of
 * the Java object by its field name and type signature. Each public method passes its arguments to
 * the Java method with the same signature, using the shared _members table. Strings and lists
 * become JNI local references before a call, and finally blocks delete those references;
 * references returned from Java are taken over with TransferLocalRef. For each virtual method, a
 * static n_ callback and a delegate created on first use let Java call into a C# override: the
 * callback finds the C# wrapper from the raw handle and calls the virtual method.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Rentania.Humansdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']"
	[global::Android.Runtime.RegisterAttribute ("com/rentania/humansdk/HKUI", DoNotGenerateAcw=true)]
	public class HKUI : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/field[@name='bgType']"
		[Register ("bgType")]
		public string? BgType {
			get {
				// The key joins the Java field name and its JNI type signature. TransferLocalRef
				// hands the local reference to GetString, so this getter needs no DeleteLocalRef,
				// unlike the setter.
				IntPtr __ret = _members.InstanceFields.GetObjectValue ("bgType.Ljava/lang/String;", this).Handle;
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// NewString makes a local reference to a new Java string holding value, and
				// SetValue stores it in the field. The finally deletes only this local reference;
				// the field keeps its own reference to the string, so the stored value stays.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("bgType.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/field[@name='bottomColor']"
		[Register ("bottomColor")]
		public global::System.Collections.IList? BottomColor {
			get {
				// The Java ArrayList in the field is wrapped as an IList. The wrapper takes over
				// the local reference through TransferLocalRef, so it is not deleted here.
				IntPtr __ret = _members.InstanceFields.GetObjectValue ("bottomColor.Ljava/util/ArrayList;", this).Handle;
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// ToLocalJniHandle gives a local reference to a Java list for value. The finally
				// deletes it even if SetValue throws. Deleting it does not clear the field, which
				// holds its own reference.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("bottomColor.Ljava/util/ArrayList;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/field[@name='colorStops']"
		[Register ("colorStops")]
		public global::System.Collections.IList? ColorStops {
			get {
				// Follows the same read pattern as BottomColor, for the colorStops field.
				IntPtr __ret = _members.InstanceFields.GetObjectValue ("colorStops.Ljava/util/ArrayList;", this).Handle;
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Follows the same write pattern as BottomColor: the local list reference exists
				// only for the duration of the store.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("colorStops.Ljava/util/ArrayList;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/field[@name='hasPlayPause']"
		[Register ("hasPlayPause")]
		public bool HasPlayPause {
			// A primitive boolean field (signature Z) is read and written directly, so no
			// references need cleanup.
			get { return _members.InstanceFields.GetBooleanValue ("hasPlayPause.Z", this); }
			set {
				_members.InstanceFields.SetValue ("hasPlayPause.Z", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/field[@name='hasScrubber']"
		[Register ("hasScrubber")]
		public bool HasScrubber {
			// Follows the same primitive pattern as HasPlayPause, for the hasScrubber field.
			get { return _members.InstanceFields.GetBooleanValue ("hasScrubber.Z", this); }
			set {
				_members.InstanceFields.SetValue ("hasScrubber.Z", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/field[@name='topColor']"
		[Register ("topColor")]
		public global::System.Collections.IList? TopColor {
			get {
				// Follows the same read pattern as BottomColor, for the topColor list field.
				IntPtr __ret = _members.InstanceFields.GetObjectValue ("topColor.Ljava/util/ArrayList;", this).Handle;
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Follows the same write pattern as BottomColor; the reference made for the list
				// is always deleted after the store.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("topColor.Ljava/util/ArrayList;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Raw handle of the Java class that _members resolved. It belongs to _members, so callers
		/// must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns this type's own _members, so base-class helpers look up fields and methods on
		/// this Java class instead of on java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark which class's members are this type's own. The
		/// runtime compares the instance's type with them to decide whether a Java call is made
		/// virtually, or non-virtually so that a C# subclass override calling base does not loop
		/// back into itself.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. transfer says whether this wrapper takes over
		/// the given reference or only borrows it.
		/// </summary>
		protected HKUI (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public unsafe HKUI () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object already belongs to this wrapper. Creating
			// another would leave two Java objects for one C# object.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance uses this.GetType(), so a C# subclass gets its own Java class.
			// Setting the handle between the two calls lets a Java constructor that calls an
			// overridden method find this wrapper already attached.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Holds the callback delegate. It is built on the first request and reused afterwards.
		/// </summary>
		static Delegate? cb_getBackgroundColor;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute below names this method. The runtime calls it to bind the Java
		/// method to n_GetBackgroundColor when a C# subclass overrides GetBackgroundColor.
		/// </summary>
		static Delegate GetGetBackgroundColorHandler ()
		{
			if (cb_getBackgroundColor == null)
				cb_getBackgroundColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetBackgroundColor);
			return cb_getBackgroundColor;
		}

		static void n_GetBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls in here. The code finds the C# wrapper for the Java object without taking
			// its reference (DoNotTransfer), then calls the virtual method so that any override
			// runs.
			global::Com.Rentania.Humansdk.HKUI __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKUI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetBackgroundColor ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/method[@name='getBackgroundColor' and count(parameter)=0]"
		[Register ("getBackgroundColor", "()V", "GetGetBackgroundColorHandler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public virtual unsafe void GetBackgroundColor ()
		{
			// The key is the Java method name plus its JNI signature. _members caches the method
			// ID under this key after the first lookup.
			const string __id = "getBackgroundColor.()V";

			// No arguments are passed, so the argument pointer is null.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_presetBackgroundColor_II;
#pragma warning disable 0169
		static Delegate GetPresetBackgroundColor_IIHandler ()
		{
			if (cb_presetBackgroundColor_II == null)
				cb_presetBackgroundColor_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_V) n_PresetBackgroundColor_II);
			return cb_presetBackgroundColor_II;
		}

		/// <summary>
		/// Java's two int arguments arrive by value and are forwarded in the same order.
		/// </summary>
		static void n_PresetBackgroundColor_II (IntPtr jnienv, IntPtr native__this, int topColor, int bottomColor)
		{
			global::Com.Rentania.Humansdk.HKUI __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKUI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.PresetBackgroundColor (topColor, bottomColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/method[@name='presetBackgroundColor' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("presetBackgroundColor", "(II)V", "GetPresetBackgroundColor_IIHandler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public virtual unsafe void PresetBackgroundColor (int topColor, int bottomColor)
		{
			const string __id = "presetBackgroundColor.(II)V";

			// The two ints sit in a stack buffer in the order of (II)V: topColor in slot 0,
			// bottomColor in slot 1. Nothing needs freeing afterwards, unlike in the string
			// overload.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (topColor);
			__args [1] = new JniArgumentValue (bottomColor);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_presetBackgroundColor_IILjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPresetBackgroundColor_IILjava_lang_String_Handler ()
		{
			if (cb_presetBackgroundColor_IILjava_lang_String_ == null)
				cb_presetBackgroundColor_IILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIL_V) n_PresetBackgroundColor_IILjava_lang_String_);
			return cb_presetBackgroundColor_IILjava_lang_String_;
		}

		static void n_PresetBackgroundColor_IILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int topColor, int bottomColor, IntPtr native_bgType)
		{
			global::Com.Rentania.Humansdk.HKUI __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKUI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java string argument is copied into a C# string without taking ownership,
			// because JNI frees argument references when the native method returns.
			string? bgType = JNIEnv.GetString (native_bgType, JniHandleOwnership.DoNotTransfer);
			__this.PresetBackgroundColor (topColor, bottomColor, bgType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/method[@name='presetBackgroundColor' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String']]"
		[Register ("presetBackgroundColor", "(IILjava/lang/String;)V", "GetPresetBackgroundColor_IILjava_lang_String_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public virtual unsafe void PresetBackgroundColor (int topColor, int bottomColor, string? bgType)
		{
			const string __id = "presetBackgroundColor.(IILjava/lang/String;)V";
			// A null bgType gives a zero handle, which Java receives as null.
			IntPtr native_bgType = JNIEnv.NewString (bgType);
			try {
				// The buffer holds three arguments in signature order: int, int, String. The
				// finally frees the string reference even if the Java call throws.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (topColor);
				__args [1] = new JniArgumentValue (bottomColor);
				__args [2] = new JniArgumentValue (native_bgType);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_bgType);
			}
		}

		static Delegate? cb_setBackgroundColor_II;
#pragma warning disable 0169
		static Delegate GetSetBackgroundColor_IIHandler ()
		{
			if (cb_setBackgroundColor_II == null)
				cb_setBackgroundColor_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_V) n_SetBackgroundColor_II);
			return cb_setBackgroundColor_II;
		}

		/// <summary>
		/// Works the same way as n_PresetBackgroundColor_II, but dispatches to SetBackgroundColor.
		/// </summary>
		static void n_SetBackgroundColor_II (IntPtr jnienv, IntPtr native__this, int topColor, int bottomColor)
		{
			global::Com.Rentania.Humansdk.HKUI __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKUI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetBackgroundColor (topColor, bottomColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/method[@name='setBackgroundColor' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setBackgroundColor", "(II)V", "GetSetBackgroundColor_IIHandler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public virtual unsafe void SetBackgroundColor (int topColor, int bottomColor)
		{
			const string __id = "setBackgroundColor.(II)V";

			// The argument layout matches PresetBackgroundColor(int, int): slot order must follow
			// the (II)V signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (topColor);
			__args [1] = new JniArgumentValue (bottomColor);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setBackgroundColor_IILjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetBackgroundColor_IILjava_lang_String_Handler ()
		{
			if (cb_setBackgroundColor_IILjava_lang_String_ == null)
				cb_setBackgroundColor_IILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIL_V) n_SetBackgroundColor_IILjava_lang_String_);
			return cb_setBackgroundColor_IILjava_lang_String_;
		}

		static void n_SetBackgroundColor_IILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int topColor, int bottomColor, IntPtr native_bgType)
		{
			global::Com.Rentania.Humansdk.HKUI __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKUI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The string is copied without ownership, as in the preset callback, because JNI frees
			// argument references itself.
			string? bgType = JNIEnv.GetString (native_bgType, JniHandleOwnership.DoNotTransfer);
			__this.SetBackgroundColor (topColor, bottomColor, bgType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/method[@name='setBackgroundColor' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String']]"
		[Register ("setBackgroundColor", "(IILjava/lang/String;)V", "GetSetBackgroundColor_IILjava_lang_String_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public virtual unsafe void SetBackgroundColor (int topColor, int bottomColor, string? bgType)
		{
			const string __id = "setBackgroundColor.(IILjava/lang/String;)V";
			// Converts bgType to a local reference in the same way as the three-argument
			// PresetBackgroundColor, and frees it in the finally.
			IntPtr native_bgType = JNIEnv.NewString (bgType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (topColor);
				__args [1] = new JniArgumentValue (bottomColor);
				__args [2] = new JniArgumentValue (native_bgType);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_bgType);
			}
		}

		static Delegate? cb_setOption_Lcom_rentania_humansdk_HumanUIOptions_Ljava_lang_Boolean_;
#pragma warning disable 0169
		static Delegate GetSetOption_Lcom_rentania_humansdk_HumanUIOptions_Ljava_lang_Boolean_Handler ()
		{
			if (cb_setOption_Lcom_rentania_humansdk_HumanUIOptions_Ljava_lang_Boolean_ == null)
				cb_setOption_Lcom_rentania_humansdk_HumanUIOptions_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetOption_Lcom_rentania_humansdk_HumanUIOptions_Ljava_lang_Boolean_);
			return cb_setOption_Lcom_rentania_humansdk_HumanUIOptions_Ljava_lang_Boolean_;
		}

		static void n_SetOption_Lcom_rentania_humansdk_HumanUIOptions_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_option, IntPtr native_value)
		{
			global::Com.Rentania.Humansdk.HKUI __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKUI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetObject yields null for a zero handle. value stays nullable because
			// java.lang.Boolean can be true, false or null.
			global::Com.Rentania.Humansdk.HumanUIOptions? option = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (native_option, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Boolean? value = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_value, JniHandleOwnership.DoNotTransfer);
			__this.SetOption (option!, value);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HKUI']/method[@name='setOption' and count(parameter)=2 and parameter[1][@type='com.rentania.humansdk.HumanUIOptions'] and parameter[2][@type='java.lang.Boolean']]"
		[Register ("setOption", "(Lcom/rentania/humansdk/HumanUIOptions;Ljava/lang/Boolean;)V", "GetSetOption_Lcom_rentania_humansdk_HumanUIOptions_Ljava_lang_Boolean_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public virtual unsafe void SetOption (global::Com.Rentania.Humansdk.HumanUIOptions option, global::Java.Lang.Boolean? value)
		{
			const string __id = "setOption.(Lcom/rentania/humansdk/HumanUIOptions;Ljava/lang/Boolean;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null option or value is sent as a zero handle, which is a Java null. Otherwise
				// the wrappers' existing handles are used as they are, so no references are
				// created or deleted.
				__args [0] = new JniArgumentValue ((option == null) ? IntPtr.Zero : ((global::Java.Lang.Object) option).Handle);
				__args [1] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// KeepAlive stops both wrappers from being collected while their raw handles are
				// in use by the Java call.
				GC.KeepAlive (option);
				GC.KeepAlive (value);
			}
		}

		/// <summary>
		/// Keyed by the JNI class name, which must match the Java class exactly. It resolves and
		/// caches the field and method IDs that the properties and methods above use.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/rentania/humansdk/HKUI", typeof (HKUI));
	}
}
