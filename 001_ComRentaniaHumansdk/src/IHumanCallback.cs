/*
 * Connects a Java callback interface with two onComplete overloads to .NET, so Java can call a
 * managed implementation and managed code can call a Java one. From Java, the runtime asks a
 * Get...Handler method for a cached delegate wrapping an n_ method, which finds the managed peer
 * and forwards the call. From .NET, the invoker wraps a Java handle, keeps a global reference to
 * its class, and looks up each method ID on first use before calling through JNI.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Rentania.Humansdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='IHumanCallback']"
	[Register ("com/rentania/humansdk/IHumanCallback", "", "Com.Rentania.Humansdk.IHumanCallbackInvoker")]
	public interface IHumanCallback : global::Android.Runtime.IJavaObject {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='IHumanCallback']/method[@name='onComplete' and count(parameter)=0]"
		[Register ("onComplete", "()V", "GetOnCompleteHandler:Com.Rentania.Humansdk.IHumanCallbackInvoker, HumanKitKotlinBinding")]
		void OnComplete ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='IHumanCallback']/method[@name='onComplete' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register ("onComplete", "(FF)V", "GetOnComplete_FFHandler:Com.Rentania.Humansdk.IHumanCallbackInvoker, HumanKitKotlinBinding")]
		void OnComplete (float posX, float posY);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='IHumanCallback']"
	[global::Android.Runtime.Register ("com/rentania/humansdk/IHumanCallback", DoNotGenerateAcw=true)]
	internal class IHumanCallbackInvoker : global::Java.Lang.Object, IHumanCallback {
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		public static IHumanCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IHumanCallback> (handle, transfer);
		}
		
		static IntPtr Validate (IntPtr handle)
		{
			// Validate runs before the base constructor, so a handle whose object does not
			// implement the interface throws InvalidCastException before any peer is created.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.rentania.humansdk.IHumanCallback"));
			return handle;
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class, owned by this invoker and
		/// released in Dispose.
		/// </summary>
		IntPtr class_ref;

		protected override void Dispose (bool disposing)
		{
			// The reference is deleted only when nonzero and then zeroed, so a second Dispose does
			// nothing to it.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IHumanCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame, so it is promoted to a global reference and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onComplete;
#pragma warning disable 0169
		static Delegate GetOnCompleteHandler ()
		{
			// The delegate is created on first request and the same instance is returned every
			// time after that.
			if (cb_onComplete == null)
				cb_onComplete = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnComplete);
			return cb_onComplete;
		}

		static void n_OnComplete (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the handle belongs to the incoming JNI call, so the
			// peer lookup must not take ownership of it.
			global::Com.Rentania.Humansdk.IHumanCallback __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHumanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnComplete ();
		}
#pragma warning restore 0169

		IntPtr id_onComplete;
		public unsafe void OnComplete ()
		{
			// The method ID is looked up on the object's class on the first call and cached per
			// instance; the same pattern is used by the two-float overload.
			if (id_onComplete == IntPtr.Zero)
				id_onComplete = JNIEnv.GetMethodID (class_ref, "onComplete", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onComplete);
		}

		static Delegate cb_onComplete_FF;
#pragma warning disable 0169
		static Delegate GetOnComplete_FFHandler ()
		{
			if (cb_onComplete_FF == null)
				cb_onComplete_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_V) n_OnComplete_FF);
			return cb_onComplete_FF;
		}

		static void n_OnComplete_FF (IntPtr jnienv, IntPtr native__this, float posX, float posY)
		{
			global::Com.Rentania.Humansdk.IHumanCallback __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHumanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnComplete (posX, posY);
		}
#pragma warning restore 0169

		IntPtr id_onComplete_FF;
		public unsafe void OnComplete (float posX, float posY)
		{
			if (id_onComplete_FF == IntPtr.Zero)
				id_onComplete_FF = JNIEnv.GetMethodID (class_ref, "onComplete", "(FF)V");
			// Arguments go into a two-slot JValue array on the stack in declaration order, posX
			// then posY, matching the "(FF)V" signature.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (posX);
			__args [1] = new JValue (posY);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onComplete_FF, __args);
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/rentania/humansdk/IHumanCallback", typeof (IHumanCallbackInvoker));

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Uses the runtime class of the wrapped object rather than the interface type.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
