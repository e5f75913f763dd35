/*
 * Exposes a Java scene object to managed code. Each public method packs its arguments into JNI
 * values, calls the Java method of the same name through the shared _members table, and releases
 * its temporary Java references afterward. Calls also run the other way: when a managed subclass
 * overrides a method, Java reaches the override through a static n_ callback, which turns raw JNI
 * handles back into managed values before making the virtual call. Each callback delegate is built
 * on first request and cached in a static cb_ field named after its Java signature. Arrays are
 * copied across in both directions, and the field-backed properties read or write Java instance
 * fields on every access.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Com.Rentania.Humansdk {
	/// <summary>
	/// Binds the existing Java class com/rentania/humansdk/HKScene to this managed type.
	/// DoNotGenerateAcw is set because that Java class already exists, so no Java wrapper class is
	/// produced for HKScene itself. Managed subclasses still get one.
	/// </summary>
	[global::Android.Runtime.Register ("com/rentania/humansdk/HKScene", DoNotGenerateAcw=true)]
	public class HKScene : global::Java.Lang.Object {
		
		/// <summary>
		/// The "()V" key must match a no-argument Java constructor. The empty connector string
		/// means no managed callback is wired for this constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe HKScene ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the Java object was made first and the runtime is now
			// running this constructor for its managed peer. Returning early then stops a second
			// Java object from being created.
			if (Handle != IntPtr.Zero)
				return;
			
			// Passing GetType() instead of typeof(HKScene) lets a managed subclass construct its
			// own generated Java class. Java calls on that object can then reach the subclass's
			// overrides.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// TransferLocalRef hands the new local reference to this object, which takes over its
			// lifetime. The Java constructor itself only runs in the next step.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			// The Java constructor body runs only after SetHandle has tied the handle to this
			// managed object.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
		/// <summary>
		/// Cached callback delegate for capture. It stays null until the runtime first asks for the
		/// handler, and every later request returns the same instance.
		/// </summary>
		static Delegate? cb_capture;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the exact string given as the third Register argument
		/// on Capture, so renaming one without the other breaks dispatch from Java to overrides.
		/// JNINativeWrapper.CreateDelegate wraps n_Capture so that managed exceptions are handled
		/// at the JNI boundary.
		/// </summary>
		static Delegate GetCaptureHandler ()
		{
			if (cb_capture == null)
				cb_capture = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Capture);
			return cb_capture;
		}

		/// <summary>
		/// Java enters here when it calls capture on an object whose managed type overrides
		/// Capture. DoNotTransfer leaves ownership of native__this with the caller, and the virtual
		/// call lands on the override.
		/// </summary>
		static void n_Capture (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Capture ();
		}
#pragma warning restore 0169

		/// <summary>
		/// "()V" means no parameters and a void result. It must stay identical to the signature
		/// inside the key passed to InvokeVirtualVoidMethod below.
		/// </summary>
		[global::Android.Runtime.Register ("capture", "()V", "GetCaptureHandler")]
		public virtual unsafe void Capture ()
		{
			// A null argument pointer is how a Java method with no parameters is invoked.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("capture.()V", this, null);
		}

		/// <summary>
		/// CaptureJson has no managed backing field. Every get and set goes through JNI to the Java
		/// instance field captureJson, which has type java.util.Map.
		/// </summary>
		[global::Android.Runtime.Register ("captureJson")]
		public global::System.Collections.IDictionary CaptureJson {
			// GetObjectValue returns a fresh local reference. TransferLocalRef lets FromJniHandle
			// take it over, so the getter has nothing left to delete.
			get { return global::Android.Runtime.JavaDictionary.FromJniHandle (_members.InstanceFields.GetObjectValue ("captureJson.Ljava/util/Map;", this).Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// The local reference is deleted in the finally block. The Java field holds its
				// own reference once SetValue has stored it, so deleting the local one leaves the
				// field set.
				IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("captureJson.Ljava/util/Map;", this, new JniObjectReference (native_value));
				} finally {
					// This runs even when SetValue throws, so a failed write does not leave a
					// local reference behind.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// CaptureString maps the Java String field captureString. Each read builds a new managed
		/// string from the field's value at that moment.
		/// </summary>
		[global::Android.Runtime.Register ("captureString")]
		public string? CaptureString {
			// The Java string's contents are copied into a managed string, and TransferLocalRef
			// releases the local reference that GetObjectValue returned.
			get { return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("captureString.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("captureString.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cache for the two-argument color callback. The suffix spells out the JNI signature,
		/// which keeps the field distinct from every other callback cache.
		/// </summary>
		static Delegate? cb_color_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_;
#pragma warning disable 0169
		static Delegate GetColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_Handler ()
		{
			if (cb_color_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_ == null)
				cb_color_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Color_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_);
			return cb_color_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_;
		}

		/// <summary>
		/// Both raw handles are converted before the virtual call: the id becomes a managed string,
		/// and the color becomes its managed HKColor peer, or null when Java passes null.
		/// </summary>
		static void n_Color_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_ (nint jnienv, nint native__this, nint native_objectId, nint native_color)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The ! only quiets nullable analysis. A null Java string still arrives here as null
			// and is passed on unchanged.
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Rentania.Humansdk.HKColor? color = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKColor> (native_color, JniHandleOwnership.DoNotTransfer);
			__this.Color (objectId, color);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("color", "(Ljava/lang/String;Lcom/rentania/humansdk/HKColor;)V", "GetColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_Handler")]
		public virtual unsafe void Color (string? objectId, global::Com.Rentania.Humansdk.HKColor? color)
		{
			// A new Java string is created from objectId for the call. Its local reference is
			// deleted in finally once the call returns or throws.
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_objectId);
				// A null color is sent as a zero handle, which Java receives as null. Otherwise
				// the peer's existing handle is passed without creating a new reference, so
				// nothing is deleted for it afterward.
				__args [1] = new JniArgumentValue (color == null ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("color.(Ljava/lang/String;Lcom/rentania/humansdk/HKColor;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_objectId);
				// Only a raw handle taken from color reached Java. Keeping color reachable until
				// this point stops the collector from finalizing its peer while Java may still be
				// using that handle.
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Cache for the disableHighlight callback. Like every cb_ field, it is tied to exactly one
		/// connector name in a Register attribute.
		/// </summary>
		static Delegate? cb_disableHighlight;
#pragma warning disable 0169
		static Delegate GetDisableHighlightHandler ()
		{
			if (cb_disableHighlight == null)
				cb_disableHighlight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DisableHighlight);
			return cb_disableHighlight;
		}

		static void n_DisableHighlight (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.DisableHighlight ();
		}
#pragma warning restore 0169

		/// <summary>
		/// A parameterless wrapper converts nothing and creates no references, so it needs no
		/// try/finally.
		/// </summary>
		[global::Android.Runtime.Register ("disableHighlight", "()V", "GetDisableHighlightHandler")]
		public virtual unsafe void DisableHighlight ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("disableHighlight.()V", this, null);
		}

		static Delegate? cb_disablePicking;
#pragma warning disable 0169
		static Delegate GetDisablePickingHandler ()
		{
			if (cb_disablePicking == null)
				cb_disablePicking = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DisablePicking);
			return cb_disablePicking;
		}

		static void n_DisablePicking (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.DisablePicking ();
		}
#pragma warning restore 0169

		/// <summary>
		/// disablePicking and enablePicking are separate Java methods with separate connectors.
		/// Overriding one in a subclass leaves calls to the other on the Java implementation.
		/// </summary>
		[global::Android.Runtime.Register ("disablePicking", "()V", "GetDisablePickingHandler")]
		public virtual unsafe void DisablePicking ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("disablePicking.()V", this, null);
		}

		/// <summary>
		/// Cache for dissect(Z); in JNI signatures, Z is the code for a boolean parameter.
		/// </summary>
		static Delegate? cb_dissect_Z;
#pragma warning disable 0169
		static Delegate GetDissect_ZHandler ()
		{
			if (cb_dissect_Z == null)
				cb_dissect_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_Dissect_Z);
			return cb_dissect_Z;
		}

		/// <summary>
		/// The boolean arrives as a plain value, so no handle needs converting or releasing before
		/// Dissect is called.
		/// </summary>
		static void n_Dissect_Z (nint jnienv, nint native__this, bool enabled)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Dissect (enabled);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("dissect", "(Z)V", "GetDissect_ZHandler")]
		public virtual unsafe void Dissect (bool enabled)
		{
			// A one-slot argument block on the stack. It lives only for this call, which is all
			// InvokeVirtualVoidMethod needs.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enabled);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("dissect.(Z)V", this, __args);
		}

		static Delegate? cb_enableHighlight;
#pragma warning disable 0169
		static Delegate GetEnableHighlightHandler ()
		{
			if (cb_enableHighlight == null)
				cb_enableHighlight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EnableHighlight);
			return cb_enableHighlight;
		}

		static void n_EnableHighlight (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.EnableHighlight ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Highlighting is switched on and off by two separate parameterless Java calls, not by one
		/// method that takes a flag.
		/// </summary>
		[global::Android.Runtime.Register ("enableHighlight", "()V", "GetEnableHighlightHandler")]
		public virtual unsafe void EnableHighlight ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableHighlight.()V", this, null);
		}

		static Delegate? cb_enablePicking;
#pragma warning disable 0169
		static Delegate GetEnablePickingHandler ()
		{
			if (cb_enablePicking == null)
				cb_enablePicking = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EnablePicking);
			return cb_enablePicking;
		}

		static void n_EnablePicking (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.EnablePicking ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("enablePicking", "()V", "GetEnablePickingHandler")]
		public virtual unsafe void EnablePicking ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enablePicking.()V", this, null);
		}

		/// <summary>
		/// Cache for getColor. Its Java signature ends in V, so the managed GetColor returns
		/// nothing to its caller.
		/// </summary>
		static Delegate? cb_getColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetColor_Ljava_lang_String_Handler ()
		{
			if (cb_getColor_Ljava_lang_String_ == null)
				cb_getColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetColor_Ljava_lang_String_);
			return cb_getColor_Ljava_lang_String_;
		}

		/// <summary>
		/// Only the id handle is converted here. The override receives a managed copy of the
		/// string.
		/// </summary>
		static void n_GetColor_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_objectId)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			__this.GetColor (objectId);
		}
#pragma warning restore 0169

		/// <summary>
		/// Despite its name, this wrapper returns void, matching "(Ljava/lang/String;)V". Any
		/// result has to be read some other way, not from this call.
		/// </summary>
		[global::Android.Runtime.Register ("getColor", "(Ljava/lang/String;)V", "GetGetColor_Ljava_lang_String_Handler")]
		public virtual unsafe void GetColor (string? objectId)
		{
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_objectId);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("getColor.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_objectId);
			}
		}

		static Delegate? cb_hide_Ljava_util_ArrayList_;
#pragma warning disable 0169
		static Delegate GetHide_Ljava_util_ArrayList_Handler ()
		{
			if (cb_hide_Ljava_util_ArrayList_ == null)
				cb_hide_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Hide_Ljava_util_ArrayList_);
			return cb_hide_Ljava_util_ArrayList_;
		}

		/// <summary>
		/// FromJniHandle with DoNotTransfer wraps the caller's Java ArrayList as a managed
		/// IList&lt;string&gt; without taking ownership of the reference.
		/// </summary>
		static void n_Hide_Ljava_util_ArrayList_ (nint jnienv, nint native__this, nint native_hideIds)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var hideIds = global::Android.Runtime.JavaList<string>.FromJniHandle (native_hideIds, JniHandleOwnership.DoNotTransfer)!;
			__this.Hide (hideIds);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("hide", "(Ljava/util/ArrayList;)V", "GetHide_Ljava_util_ArrayList_Handler")]
		public virtual unsafe void Hide (IList<string>? hideIds)
		{
			// ToLocalJniHandle yields a local Java list handle for hideIds. That handle is deleted
			// in finally after the call.
			IntPtr native_hideIds = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (hideIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_hideIds);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("hide.(Ljava/util/ArrayList;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_hideIds);
				// Java received only a handle derived from hideIds. Keeping the managed list
				// reachable until here covers the whole call.
				global::System.GC.KeepAlive (hideIds);
			}
		}

		static Delegate? cb_hideLabels;
#pragma warning disable 0169
		static Delegate GetHideLabelsHandler ()
		{
			if (cb_hideLabels == null)
				cb_hideLabels = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_HideLabels);
			return cb_hideLabels;
		}

		static void n_HideLabels (nint jnienv, nint native__this)
		{
			// The override is called on the managed peer that GetObject finds for native__this.
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.HideLabels ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("hideLabels", "()V", "GetHideLabelsHandler")]
		public virtual unsafe void HideLabels ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("hideLabels.()V", this, null);
		}

		/// <summary>
		/// The highlight callback cache. Highlight takes a list of ids, while Unhighlight further
		/// down takes a single id string.
		/// </summary>
		static Delegate? cb_highlight_Ljava_util_ArrayList_;
#pragma warning disable 0169
		static Delegate GetHighlight_Ljava_util_ArrayList_Handler ()
		{
			if (cb_highlight_Ljava_util_ArrayList_ == null)
				cb_highlight_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Highlight_Ljava_util_ArrayList_);
			return cb_highlight_Ljava_util_ArrayList_;
		}

		static void n_Highlight_Ljava_util_ArrayList_ (nint jnienv, nint native__this, nint native_highlightIds)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var highlightIds = global::Android.Runtime.JavaList<string>.FromJniHandle (native_highlightIds, JniHandleOwnership.DoNotTransfer)!;
			__this.Highlight (highlightIds);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("highlight", "(Ljava/util/ArrayList;)V", "GetHighlight_Ljava_util_ArrayList_Handler")]
		public virtual unsafe void Highlight (IList<string>? highlightIds)
		{
			// The same list marshaling as Hide: a temporary Java list handle goes in, and its
			// local reference is deleted afterward.
			IntPtr native_highlightIds = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (highlightIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_highlightIds);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("highlight.(Ljava/util/ArrayList;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_highlightIds);
				global::System.GC.KeepAlive (highlightIds);
			}
		}

		/// <summary>
		/// Isolate has two Java overloads, isolate(Z) and isolate(ArrayList). Each has its own
		/// cache field and connector, so overriding one overload leaves calls to the other
		/// unchanged.
		/// </summary>
		static Delegate? cb_isolate_Z;
#pragma warning disable 0169
		static Delegate GetIsolate_ZHandler ()
		{
			if (cb_isolate_Z == null)
				cb_isolate_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_Isolate_Z);
			return cb_isolate_Z;
		}

		static void n_Isolate_Z (nint jnienv, nint native__this, bool enabled)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Isolate (enabled);
		}
#pragma warning restore 0169

		/// <summary>
		/// C# picks the overload at compile time from the argument type. For example, Isolate(true)
		/// goes to "(Z)V", and Isolate(list) goes to "(Ljava/util/ArrayList;)V".
		/// </summary>
		[global::Android.Runtime.Register ("isolate", "(Z)V", "GetIsolate_ZHandler")]
		public virtual unsafe void Isolate (bool enabled)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enabled);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("isolate.(Z)V", this, __args);
		}

		static Delegate? cb_isolate_Ljava_util_ArrayList_;
#pragma warning disable 0169
		static Delegate GetIsolate_Ljava_util_ArrayList_Handler ()
		{
			if (cb_isolate_Ljava_util_ArrayList_ == null)
				cb_isolate_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Isolate_Ljava_util_ArrayList_);
			return cb_isolate_Ljava_util_ArrayList_;
		}

		/// <summary>
		/// This is the list-taking isolate callback. It converts the ArrayList handle the same way
		/// Hide and Highlight do.
		/// </summary>
		static void n_Isolate_Ljava_util_ArrayList_ (nint jnienv, nint native__this, nint native_isolateIds)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var isolateIds = global::Android.Runtime.JavaList<string>.FromJniHandle (native_isolateIds, JniHandleOwnership.DoNotTransfer)!;
			__this.Isolate (isolateIds);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("isolate", "(Ljava/util/ArrayList;)V", "GetIsolate_Ljava_util_ArrayList_Handler")]
		public virtual unsafe void Isolate (IList<string>? isolateIds)
		{
			IntPtr native_isolateIds = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (isolateIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_isolateIds);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("isolate.(Ljava/util/ArrayList;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_isolateIds);
				global::System.GC.KeepAlive (isolateIds);
			}
		}

		/// <summary>
		/// ObjectIds is a non-generic IList, so its entries come back untyped and callers cast each
		/// one themselves.
		/// </summary>
		[global::Android.Runtime.Register ("objectIds")]
		public global::System.Collections.IList? ObjectIds {
			// Each read wraps the current Java list held in the objectIds field, taking over the
			// local reference through TransferLocalRef.
			get { return global::Android.Runtime.JavaList.FromJniHandle (_members.InstanceFields.GetObjectValue ("objectIds.Ljava/util/ArrayList;", this).Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("objectIds.Ljava/util/ArrayList;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The key names the field type as java.util.HashMap. A JNI field lookup matches on name
		/// and exact type together, so a key using Map would not find this field.
		/// </summary>
		[global::Android.Runtime.Register ("objects")]
		public global::System.Collections.IDictionary Objects {
			get { return global::Android.Runtime.JavaDictionary.FromJniHandle (_members.InstanceFields.GetObjectValue ("objects.Ljava/util/HashMap;", this).Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// Any managed IDictionary is turned into a Java map handle before being stored.
				// The temporary local reference is deleted once the field is written.
				IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("objects.Ljava/util/HashMap;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_pivot_Ljava_lang_String_arrayD;
#pragma warning disable 0169
		static Delegate GetPivot_Ljava_lang_String_arrayDHandler ()
		{
			if (cb_pivot_Ljava_lang_String_arrayD == null)
				cb_pivot_Ljava_lang_String_arrayD = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Pivot_Ljava_lang_String_arrayD);
			return cb_pivot_Ljava_lang_String_arrayD;
		}

		/// <summary>
		/// The Java double array is copied into a new managed array, and the override may change
		/// its elements. The copy-back afterward writes those changes into the Java array so the
		/// Java caller sees them.
		/// </summary>
		static void n_Pivot_Ljava_lang_String_arrayD (nint jnienv, nint native__this, nint native_objectId, nint native_pivot)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			// The typeof(double) argument tells GetArray which element type to build. The cast to
			// double[]? must match it.
			double[]? pivot = (double[]?) JNIEnv.GetArray (native_pivot, JniHandleOwnership.DoNotTransfer, typeof (double));
			__this.Pivot (objectId, pivot);
			// A null Java array yields a null managed array, and then there is nothing to copy
			// back.
			if (pivot is not null)
				JNIEnv.CopyArray (pivot, native_pivot);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("pivot", "(Ljava/lang/String;[D)V", "GetPivot_Ljava_lang_String_arrayDHandler")]
		public virtual unsafe void Pivot (string? objectId, double[]? pivot)
		{
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			// The managed array is copied into a new Java double array before the call.
			IntPtr native_pivot = JNIEnv.NewArray (pivot);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_objectId);
				__args [1] = new JniArgumentValue (native_pivot);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("pivot.(Ljava/lang/String;[D)V", this, __args);
			} finally {
				// The Java array is copied back, so a Java method that writes into it updates the
				// caller's array. For example, pivot {1, 2, 3} changed in Java to {1, 2, 4} reads
				// {1, 2, 4} here afterward. A null pivot skips both the copy and the delete.
				if (pivot != null) {
					JNIEnv.CopyArray (native_pivot, pivot);
					JNIEnv.DeleteLocalRef (native_pivot);
				}
				JNIEnv.DeleteLocalRef (native_objectId);
				global::System.GC.KeepAlive (pivot);
			}
		}

		static Delegate? cb_reset;
#pragma warning disable 0169
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Reset);
			return cb_reset;
		}

		static void n_Reset (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Reset ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("reset", "()V", "GetResetHandler")]
		public virtual unsafe void Reset ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("reset.()V", this, null);
		}

		static Delegate? cb_resetHighlightColor;
#pragma warning disable 0169
		static Delegate GetResetHighlightColorHandler ()
		{
			if (cb_resetHighlightColor == null)
				cb_resetHighlightColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ResetHighlightColor);
			return cb_resetHighlightColor;
		}

		static void n_ResetHighlightColor (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.ResetHighlightColor ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("resetHighlightColor", "()V", "GetResetHighlightColorHandler")]
		public virtual unsafe void ResetHighlightColor ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("resetHighlightColor.()V", this, null);
		}

		static Delegate? cb_restore;
#pragma warning disable 0169
		static Delegate GetRestoreHandler ()
		{
			if (cb_restore == null)
				cb_restore = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Restore);
			return cb_restore;
		}

		static void n_Restore (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Restore ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("restore", "()V", "GetRestoreHandler")]
		public virtual unsafe void Restore ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("restore.()V", this, null);
		}

		/// <summary>
		/// The second restore overload, taking a String. Its own cache lets Restore() and
		/// Restore(string) be overridden and dispatched independently.
		/// </summary>
		static Delegate? cb_restore_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRestore_Ljava_lang_String_Handler ()
		{
			if (cb_restore_Ljava_lang_String_ == null)
				cb_restore_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Restore_Ljava_lang_String_);
			return cb_restore_Ljava_lang_String_;
		}

		static void n_Restore_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_restoreString)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? restoreString = JNIEnv.GetString (native_restoreString, JniHandleOwnership.DoNotTransfer)!;
			__this.Restore (restoreString);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("restore", "(Ljava/lang/String;)V", "GetRestore_Ljava_lang_String_Handler")]
		public virtual unsafe void Restore (string? restoreString)
		{
			// The Java string built from restoreString is released in finally, whether the call
			// succeeds or throws.
			IntPtr native_restoreString = JNIEnv.NewString (restoreString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_restoreString);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("restore.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_restoreString);
			}
		}

		static Delegate? cb_rotate_Ljava_lang_String_arrayD;
#pragma warning disable 0169
		static Delegate GetRotate_Ljava_lang_String_arrayDHandler ()
		{
			if (cb_rotate_Ljava_lang_String_arrayD == null)
				cb_rotate_Ljava_lang_String_arrayD = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Rotate_Ljava_lang_String_arrayD);
			return cb_rotate_Ljava_lang_String_arrayD;
		}

		static void n_Rotate_Ljava_lang_String_arrayD (nint jnienv, nint native__this, nint native_objectId, nint native_rotate)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			// This uses the same in/out array handling as n_Pivot: changes the override makes to
			// rotate are written back into the Java array.
			double[]? rotate = (double[]?) JNIEnv.GetArray (native_rotate, JniHandleOwnership.DoNotTransfer, typeof (double));
			__this.Rotate (objectId, rotate);
			if (rotate is not null)
				JNIEnv.CopyArray (rotate, native_rotate);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("rotate", "(Ljava/lang/String;[D)V", "GetRotate_Ljava_lang_String_arrayDHandler")]
		public virtual unsafe void Rotate (string? objectId, double[]? rotate)
		{
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			// As with Pivot, values Java writes into the rotate array appear in the managed array
			// after the call returns.
			IntPtr native_rotate = JNIEnv.NewArray (rotate);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_objectId);
				__args [1] = new JniArgumentValue (native_rotate);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("rotate.(Ljava/lang/String;[D)V", this, __args);
			} finally {
				if (rotate != null) {
					JNIEnv.CopyArray (native_rotate, rotate);
					JNIEnv.DeleteLocalRef (native_rotate);
				}
				JNIEnv.DeleteLocalRef (native_objectId);
				global::System.GC.KeepAlive (rotate);
			}
		}

		static Delegate? cb_scale_Ljava_lang_String_arrayD;
#pragma warning disable 0169
		static Delegate GetScale_Ljava_lang_String_arrayDHandler ()
		{
			if (cb_scale_Ljava_lang_String_arrayD == null)
				cb_scale_Ljava_lang_String_arrayD = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Scale_Ljava_lang_String_arrayD);
			return cb_scale_Ljava_lang_String_arrayD;
		}

		static void n_Scale_Ljava_lang_String_arrayD (nint jnienv, nint native__this, nint native_objectId, nint native_scale)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			// The scale array is copied in for the override and copied back afterward, so changes
			// made on the managed side reach the Java caller.
			double[]? scale = (double[]?) JNIEnv.GetArray (native_scale, JniHandleOwnership.DoNotTransfer, typeof (double));
			__this.Scale (objectId, scale);
			if (scale is not null)
				JNIEnv.CopyArray (scale, native_scale);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("scale", "(Ljava/lang/String;[D)V", "GetScale_Ljava_lang_String_arrayDHandler")]
		public virtual unsafe void Scale (string? objectId, double[]? scale)
		{
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			IntPtr native_scale = JNIEnv.NewArray (scale);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_objectId);
				__args [1] = new JniArgumentValue (native_scale);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("scale.(Ljava/lang/String;[D)V", this, __args);
			} finally {
				// Values Java writes into the scale array are copied back into the managed array
				// before its local reference is deleted.
				if (scale != null) {
					JNIEnv.CopyArray (native_scale, scale);
					JNIEnv.DeleteLocalRef (native_scale);
				}
				JNIEnv.DeleteLocalRef (native_objectId);
				global::System.GC.KeepAlive (scale);
			}
		}

		static Delegate? cb_screenshot;
#pragma warning disable 0169
		static Delegate GetScreenshotHandler ()
		{
			if (cb_screenshot == null)
				cb_screenshot = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Screenshot);
			return cb_screenshot;
		}

		static void n_Screenshot (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Screenshot ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("screenshot", "()V", "GetScreenshotHandler")]
		public virtual unsafe void Screenshot ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("screenshot.()V", this, null);
		}

		static Delegate? cb_select_Ljava_util_ArrayList_;
#pragma warning disable 0169
		static Delegate GetSelect_Ljava_util_ArrayList_Handler ()
		{
			if (cb_select_Ljava_util_ArrayList_ == null)
				cb_select_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Select_Ljava_util_ArrayList_);
			return cb_select_Ljava_util_ArrayList_;
		}

		static void n_Select_Ljava_util_ArrayList_ (nint jnienv, nint native__this, nint native_selectIds)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The selected ids arrive as a Java ArrayList wrapped as a managed IList<string>.
			var selectIds = global::Android.Runtime.JavaList<string>.FromJniHandle (native_selectIds, JniHandleOwnership.DoNotTransfer)!;
			__this.Select (selectIds);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("select", "(Ljava/util/ArrayList;)V", "GetSelect_Ljava_util_ArrayList_Handler")]
		public virtual unsafe void Select (IList<string>? selectIds)
		{
			IntPtr native_selectIds = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (selectIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_selectIds);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("select.(Ljava/util/ArrayList;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_selectIds);
				global::System.GC.KeepAlive (selectIds);
			}
		}

		static Delegate? cb_selectObject_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Marking the connector and callback obsolete lets them use the obsolete SelectObject
		/// without compiler warnings. C# does not warn about an obsolete member used inside another
		/// obsolete member.
		/// </summary>
		[global::System.Obsolete]
		static Delegate GetSelectObject_Ljava_lang_String_Handler ()
		{
			if (cb_selectObject_Ljava_lang_String_ == null)
				cb_selectObject_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SelectObject_Ljava_lang_String_);
			return cb_selectObject_Ljava_lang_String_;
		}

		[global::System.Obsolete]
		static void n_SelectObject_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_objectId)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			__this.SelectObject (objectId);
		}
#pragma warning restore 0169

		/// <summary>
		/// "deprecated" is the message callers see in their obsolete warning when they call
		/// SelectObject.
		/// </summary>
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("selectObject", "(Ljava/lang/String;)V", "GetSelectObject_Ljava_lang_String_Handler")]
		public virtual unsafe void SelectObject (string? objectId)
		{
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_objectId);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("selectObject.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_objectId);
			}
		}

		/// <summary>
		/// setHighlightColor has a float-array overload and an int overload. The arrayF suffix
		/// marks the "[F" signature.
		/// </summary>
		static Delegate? cb_setHighlightColor_arrayF;
#pragma warning disable 0169
		static Delegate GetSetHighlightColor_arrayFHandler ()
		{
			if (cb_setHighlightColor_arrayF == null)
				cb_setHighlightColor_arrayF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHighlightColor_arrayF);
			return cb_setHighlightColor_arrayF;
		}

		static void n_SetHighlightColor_arrayF (nint jnienv, nint native__this, nint native_highlight)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Floats from Java become a managed float[] copy. Any change the override makes is
			// written back into the Java array below.
			float[]? highlight = (float[]?) JNIEnv.GetArray (native_highlight, JniHandleOwnership.DoNotTransfer, typeof (float));
			__this.SetHighlightColor (highlight);
			if (highlight is not null)
				JNIEnv.CopyArray (highlight, native_highlight);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setHighlightColor", "([F)V", "GetSetHighlightColor_arrayFHandler")]
		public virtual unsafe void SetHighlightColor (float[]? highlight)
		{
			IntPtr native_highlight = JNIEnv.NewArray (highlight);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_highlight);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setHighlightColor.([F)V", this, __args);
			} finally {
				// The same copy-back rule as the double-array methods, applied to a float[]. A
				// null highlight skips both the copy and the delete.
				if (highlight != null) {
					JNIEnv.CopyArray (native_highlight, highlight);
					JNIEnv.DeleteLocalRef (native_highlight);
				}
				global::System.GC.KeepAlive (highlight);
			}
		}

		static Delegate? cb_setHighlightColor_I;
#pragma warning disable 0169
		static Delegate GetSetHighlightColor_IHandler ()
		{
			if (cb_setHighlightColor_I == null)
				cb_setHighlightColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetHighlightColor_I);
			return cb_setHighlightColor_I;
		}

		/// <summary>
		/// The int arrives as a plain value, so no conversion or cleanup is needed.
		/// </summary>
		static void n_SetHighlightColor_I (nint jnienv, nint native__this, int color)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SetHighlightColor (color);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overload choice follows the argument type. SetHighlightColor(5) binds here, while a
		/// float[] or a null literal binds to the array overload, because null cannot convert to
		/// int.
		/// </summary>
		[global::Android.Runtime.Register ("setHighlightColor", "(I)V", "GetSetHighlightColor_IHandler")]
		public virtual unsafe void SetHighlightColor (int color)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (color);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setHighlightColor.(I)V", this, __args);
		}

		static Delegate? cb_share;
#pragma warning disable 0169
		static Delegate GetShareHandler ()
		{
			if (cb_share == null)
				cb_share = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Share);
			return cb_share;
		}

		static void n_Share (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Share ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("share", "()V", "GetShareHandler")]
		public virtual unsafe void Share ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("share.()V", this, null);
		}

		static Delegate? cb_show_Ljava_util_ArrayList_;
#pragma warning disable 0169
		static Delegate GetShow_Ljava_util_ArrayList_Handler ()
		{
			if (cb_show_Ljava_util_ArrayList_ == null)
				cb_show_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Show_Ljava_util_ArrayList_);
			return cb_show_Ljava_util_ArrayList_;
		}

		static void n_Show_Ljava_util_ArrayList_ (nint jnienv, nint native__this, nint native_showIds)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// show mirrors hide: the same ArrayList marshaling sent to a separate Java method.
			var showIds = global::Android.Runtime.JavaList<string>.FromJniHandle (native_showIds, JniHandleOwnership.DoNotTransfer)!;
			__this.Show (showIds);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("show", "(Ljava/util/ArrayList;)V", "GetShow_Ljava_util_ArrayList_Handler")]
		public virtual unsafe void Show (IList<string>? showIds)
		{
			IntPtr native_showIds = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (showIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_showIds);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("show.(Ljava/util/ArrayList;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_showIds);
				global::System.GC.KeepAlive (showIds);
			}
		}

		static Delegate? cb_showLabels;
#pragma warning disable 0169
		static Delegate GetShowLabelsHandler ()
		{
			if (cb_showLabels == null)
				cb_showLabels = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowLabels);
			return cb_showLabels;
		}

		static void n_ShowLabels (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.ShowLabels ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("showLabels", "()V", "GetShowLabelsHandler")]
		public virtual unsafe void ShowLabels ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("showLabels.()V", this, null);
		}

		/// <summary>
		/// Cache for the five-reference transform callback. _JniMarshal_PPLLLLL_V has two pointer
		/// slots for the environment and this, plus five reference slots for the id and four
		/// arrays.
		/// </summary>
		static Delegate? cb_transform_Ljava_lang_String_arrayDarrayDarrayDarrayD;
#pragma warning disable 0169
		static Delegate GetTransform_Ljava_lang_String_arrayDarrayDarrayDarrayDHandler ()
		{
			if (cb_transform_Ljava_lang_String_arrayDarrayDarrayDarrayD == null)
				cb_transform_Ljava_lang_String_arrayDarrayDarrayDarrayD = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_V) n_Transform_Ljava_lang_String_arrayDarrayDarrayDarrayD);
			return cb_transform_Ljava_lang_String_arrayDarrayDarrayDarrayD;
		}

		/// <summary>
		/// Each of the four Java arrays becomes its own managed array. If Java passes the same
		/// array for translate and pivot, they turn into two separate managed copies, and the pivot
		/// copy is written back last, so its contents win.
		/// </summary>
		static void n_Transform_Ljava_lang_String_arrayDarrayDarrayDarrayD (nint jnienv, nint native__this, nint native_objectId, nint native_translate, nint native_rotate, nint native_scale, nint native_pivot)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			double[]? translate = (double[]?) JNIEnv.GetArray (native_translate, JniHandleOwnership.DoNotTransfer, typeof (double));
			double[]? rotate = (double[]?) JNIEnv.GetArray (native_rotate, JniHandleOwnership.DoNotTransfer, typeof (double));
			double[]? scale = (double[]?) JNIEnv.GetArray (native_scale, JniHandleOwnership.DoNotTransfer, typeof (double));
			double[]? pivot = (double[]?) JNIEnv.GetArray (native_pivot, JniHandleOwnership.DoNotTransfer, typeof (double));
			__this.Transform (objectId, translate, rotate, scale, pivot);
			if (translate is not null)
				JNIEnv.CopyArray (translate, native_translate);
			if (rotate is not null)
				JNIEnv.CopyArray (rotate, native_rotate);
			if (scale is not null)
				JNIEnv.CopyArray (scale, native_scale);
			if (pivot is not null)
				JNIEnv.CopyArray (pivot, native_pivot);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("transform", "(Ljava/lang/String;[D[D[D[D)V", "GetTransform_Ljava_lang_String_arrayDarrayDarrayDarrayDHandler")]
		public virtual unsafe void Transform (string? objectId, double[]? translate, double[]? rotate, double[]? scale, double[]? pivot)
		{
			// Five local references are created up front: one for the string and one for each
			// array. Each is released in finally, except that an array left null skips both its
			// copy-back and its delete.
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			IntPtr native_translate = JNIEnv.NewArray (translate);
			IntPtr native_rotate = JNIEnv.NewArray (rotate);
			IntPtr native_scale = JNIEnv.NewArray (scale);
			IntPtr native_pivot = JNIEnv.NewArray (pivot);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_objectId);
				__args [1] = new JniArgumentValue (native_translate);
				__args [2] = new JniArgumentValue (native_rotate);
				__args [3] = new JniArgumentValue (native_scale);
				__args [4] = new JniArgumentValue (native_pivot);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("transform.(Ljava/lang/String;[D[D[D[D)V", this, __args);
			} finally {
				// Copy-backs run in argument order. If one managed array is passed for several
				// parameters, each Java copy is written into it in turn, and the pivot copy,
				// written last, decides its final contents.
				if (translate != null) {
					JNIEnv.CopyArray (native_translate, translate);
					JNIEnv.DeleteLocalRef (native_translate);
				}
				if (rotate != null) {
					JNIEnv.CopyArray (native_rotate, rotate);
					JNIEnv.DeleteLocalRef (native_rotate);
				}
				if (scale != null) {
					JNIEnv.CopyArray (native_scale, scale);
					JNIEnv.DeleteLocalRef (native_scale);
				}
				if (pivot != null) {
					JNIEnv.CopyArray (native_pivot, pivot);
					JNIEnv.DeleteLocalRef (native_pivot);
				}
				JNIEnv.DeleteLocalRef (native_objectId);
				// Each array is kept reachable until after the copy-backs above have written into
				// it.
				global::System.GC.KeepAlive (translate);
				global::System.GC.KeepAlive (rotate);
				global::System.GC.KeepAlive (scale);
				global::System.GC.KeepAlive (pivot);
			}
		}

		static Delegate? cb_translate_Ljava_lang_String_arrayD;
#pragma warning disable 0169
		static Delegate GetTranslate_Ljava_lang_String_arrayDHandler ()
		{
			if (cb_translate_Ljava_lang_String_arrayD == null)
				cb_translate_Ljava_lang_String_arrayD = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Translate_Ljava_lang_String_arrayD);
			return cb_translate_Ljava_lang_String_arrayD;
		}

		/// <summary>
		/// Single-array translate callback. It follows the same copy-in, call, copy-back sequence
		/// as n_Pivot.
		/// </summary>
		static void n_Translate_Ljava_lang_String_arrayD (nint jnienv, nint native__this, nint native_objectId, nint native_translate)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			double[]? translate = (double[]?) JNIEnv.GetArray (native_translate, JniHandleOwnership.DoNotTransfer, typeof (double));
			__this.Translate (objectId, translate);
			if (translate is not null)
				JNIEnv.CopyArray (translate, native_translate);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("translate", "(Ljava/lang/String;[D)V", "GetTranslate_Ljava_lang_String_arrayDHandler")]
		public virtual unsafe void Translate (string? objectId, double[]? translate)
		{
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			// The translate values go to Java in a new double array, and any changes come back
			// into the managed array in finally.
			IntPtr native_translate = JNIEnv.NewArray (translate);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_objectId);
				__args [1] = new JniArgumentValue (native_translate);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("translate.(Ljava/lang/String;[D)V", this, __args);
			} finally {
				if (translate != null) {
					JNIEnv.CopyArray (native_translate, translate);
					JNIEnv.DeleteLocalRef (native_translate);
				}
				JNIEnv.DeleteLocalRef (native_objectId);
				global::System.GC.KeepAlive (translate);
			}
		}

		static Delegate? cb_uncolor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetUncolor_Ljava_lang_String_Handler ()
		{
			if (cb_uncolor_Ljava_lang_String_ == null)
				cb_uncolor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Uncolor_Ljava_lang_String_);
			return cb_uncolor_Ljava_lang_String_;
		}

		/// <summary>
		/// uncolor takes only an object id. The Java side receives no color value for it.
		/// </summary>
		static void n_Uncolor_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_objectId)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			__this.Uncolor (objectId);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("uncolor", "(Ljava/lang/String;)V", "GetUncolor_Ljava_lang_String_Handler")]
		public virtual unsafe void Uncolor (string? objectId)
		{
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_objectId);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("uncolor.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_objectId);
			}
		}

		static Delegate? cb_undo;
#pragma warning disable 0169
		static Delegate GetUndoHandler ()
		{
			if (cb_undo == null)
				cb_undo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Undo);
			return cb_undo;
		}

		/// <summary>
		/// undo takes no arguments, so this callback only resolves the managed peer before calling
		/// Undo.
		/// </summary>
		static void n_Undo (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Undo ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("undo", "()V", "GetUndoHandler")]
		public virtual unsafe void Undo ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("undo.()V", this, null);
		}

		static Delegate? cb_undoSelections;
#pragma warning disable 0169
		static Delegate GetUndoSelectionsHandler ()
		{
			if (cb_undoSelections == null)
				cb_undoSelections = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_UndoSelections);
			return cb_undoSelections;
		}

		/// <summary>
		/// undoSelections is a separate Java method from undo, with its own connector and cache
		/// field.
		/// </summary>
		static void n_UndoSelections (nint jnienv, nint native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.UndoSelections ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("undoSelections", "()V", "GetUndoSelectionsHandler")]
		public virtual unsafe void UndoSelections ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("undoSelections.()V", this, null);
		}

		static Delegate? cb_unhighlight_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetUnhighlight_Ljava_lang_String_Handler ()
		{
			if (cb_unhighlight_Ljava_lang_String_ == null)
				cb_unhighlight_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Unhighlight_Ljava_lang_String_);
			return cb_unhighlight_Ljava_lang_String_;
		}

		/// <summary>
		/// unhighlight takes a single id string, not the list that highlight takes.
		/// </summary>
		static void n_Unhighlight_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_objectId)
		{
			global::Com.Rentania.Humansdk.HKScene __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
			__this.Unhighlight (objectId);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("unhighlight", "(Ljava/lang/String;)V", "GetUnhighlight_Ljava_lang_String_Handler")]
		public virtual unsafe void Unhighlight (string? objectId)
		{
			IntPtr native_objectId = JNIEnv.NewString (objectId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_objectId);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("unhighlight.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_objectId);
			}
		}

		/// <summary>
		/// Text maps the Java String field text. Each get reads the field again, so a value Java
		/// writes later appears on the next read.
		/// </summary>
		[global::Android.Runtime.Register ("text")]
		public string? Text {
			get { return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("text.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// A null value becomes a Java null in the field. The temporary local reference is
				// released in finally.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("text.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Title is field-backed in the same way as Text and CaptureString. It keeps no managed
		/// copy between accesses.
		/// </summary>
		[global::Android.Runtime.Register ("title")]
		public string? Title {
			get { return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("title.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("title.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cache for xray(Z), the third boolean-taking method alongside dissect and isolate(Z).
		/// </summary>
		static Delegate? cb_xray_Z;
#pragma warning disable 0169
		static Delegate GetXray_ZHandler ()
		{
			if (cb_xray_Z == null)
				cb_xray_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_Xray_Z);
			return cb_xray_Z;
		}

		static void n_Xray_Z (nint jnienv, nint native__this, bool enabled)
		{
			global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKScene> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Xray (enabled);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("xray", "(Z)V", "GetXray_ZHandler")]
		public virtual unsafe void Xray (bool enabled)
		{
			// The bool goes into a single stack slot. No reference is created, so there is nothing
			// to clean up.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enabled);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("xray.(Z)V", this, __args);
		}

		/// <summary>
		/// The JNI class handle for com/rentania/humansdk/HKScene. It is owned by _members, so
		/// callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// One instance is shared by every HKScene. It resolves each constructor, method and field
		/// from a "name.signature" key such as "capture.()V", so a key that drifts from the Java
		/// declaration fails only when that member is first used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/rentania/humansdk/HKScene", typeof (HKScene));

		/// <summary>
		/// Returning the shared _members lets the base class resolve members against this Java
		/// class rather than against Java.Lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers? JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime calls this constructor when it wraps an existing Java HKScene in a managed
		/// object. transfer decides whether the new object takes over javaReference or only refers
		/// to it.
		/// </summary>
		protected HKScene (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
