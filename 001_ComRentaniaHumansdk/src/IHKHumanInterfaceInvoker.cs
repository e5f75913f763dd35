/*
 * Lets managed code and Java code call each other through the HKHumanInterface callback interface.
 * Managed callers use the public On... methods. Each one looks up a Java method ID once per
 * instance on the wrapped object's runtime class, converts its arguments to JNI values and invokes
 * the Java method. Calls coming from Java land in the static n_ methods, which wrap the raw JNI
 * handles as managed objects without taking ownership and forward them to the managed
 * IHKHumanInterface implementation. The Get...Handler methods build and cache the delegates that
 * expose those n_ methods. The constructor must validate the handle and create the global class
 * reference before any On... call, because every method ID is resolved against that reference;
 * Dispose releases it.
 */
using Android.Runtime;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Com.Rentania.Humansdk
{
    /// <summary>
    /// This invoker wraps a Java object that implements com.rentania.humansdk.HKHumanInterface.
    /// DoNotGenerateAcw=true means no Java-side wrapper class is produced for it. Its public
    /// methods call into Java over JNI, and its static n_ methods carry calls from Java to a
    /// managed implementation.
    /// </summary>
    [global::Android.Runtime.Register ("com/rentania/humansdk/HKHumanInterface", DoNotGenerateAcw=true)]
    internal class IHKHumanInterfaceInvoker : global::Java.Lang.Object, global::Com.Rentania.Humansdk.IHKHumanInterface {
        /// <summary>
        /// Handle of the Java interface type itself, taken from _members. Validate tests incoming
        /// objects against it. It differs from class_ref, which is the concrete class of one
        /// wrapped object.
        /// </summary>
        static IntPtr java_class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Returns the shared static peer-member table, so the Java.Lang.Object base resolves
        /// members against the interface's JNI type name.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Gives the base the concrete runtime class of the wrapped object rather than the
        /// interface type; it is zero once Dispose has run.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Reports the managed type registered in _members, which is IHKHumanInterfaceInvoker.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Global JNI reference to the wrapped object's own class, owned by this instance. It is
        /// created in the constructor, released in Dispose, and used as the lookup target for every
        /// method ID below.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// Resolves a JNI handle to a managed IHKHumanInterface through the runtime's object
        /// lookup. It passes the caller's ownership choice along, so the caller decides whether the
        /// handle is consumed.
        /// </summary>
        public static global::Com.Rentania.Humansdk.IHKHumanInterface? GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (handle, transfer);
        }

        /// <summary>
        /// Runs inside the constructor's base call, so the type check happens before the
        /// Java.Lang.Object base takes the handle. A handle to an object that does not implement
        /// the interface makes construction fail with an InvalidCastException whose message names
        /// the object's actual Java class.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance (handle), "com.rentania.humansdk.HKHumanInterface"));
            // Returns the handle unchanged when the check passes, which lets the call sit directly
            // in the base constructor argument.
            return handle;
        }

        /// <summary>
        /// Frees the global class reference before the base disposes the object handle.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            // The zero check plus the reset two lines down make a second Dispose harmless: the
            // global reference is deleted at most once.
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        /// <summary>
        /// Validate runs first through the base argument, so the body always runs with a Handle
        /// that passed the type check.
        /// </summary>
        public IHKHumanInterfaceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // GetObjectClass returns a local reference that is valid only in the current JNI
            // frame. Promoting it to a global reference lets class_ref survive later calls from
            // any frame, and the local one is then deleted so it does not pile up.
            IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
            this.class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }

        /// <summary>
        /// Cached delegate for Java-to-managed calls of onAnimationComplete. It is null until the
        /// handler is first requested, and the static field makes one delegate shared by every
        /// instance and keeps it reachable.
        /// </summary>
        static Delegate? cb_onAnimationComplete;
#pragma warning disable 0169
        /// <summary>
        /// Builds the delegate on first request by wrapping n_OnAnimationComplete with
        /// JNINativeWrapper.CreateDelegate, then returns the cached one on every later request.
        /// </summary>
        static Delegate GetOnAnimationCompleteHandler ()
        {
            if (cb_onAnimationComplete == null)
                cb_onAnimationComplete = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAnimationComplete);
            return cb_onAnimationComplete;
        }

        /// <summary>
        /// Entry point for a call from Java: jnienv is the JNI environment pointer and native__this
        /// is the Java object the call was made on.
        /// </summary>
        static void n_OnAnimationComplete (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer borrows the JNI reference, so the managed wrapper found or created
            // here does not take ownership and the caller's reference stays valid.
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.OnAnimationComplete ();
        }
#pragma warning restore 0169

        IntPtr id_onAnimationComplete;
        /// <summary>
        /// Managed-to-Java direction: calls onAnimationComplete on the wrapped Java object.
        /// </summary>
        public void OnAnimationComplete ()
        {
            // The method ID is looked up lazily on class_ref with the JNI signature ()V, meaning
            // no arguments and a void return. It is cached per instance, so later calls skip the
            // lookup.
            if (id_onAnimationComplete == IntPtr.Zero)
                id_onAnimationComplete = JNIEnv.GetMethodID (class_ref, "onAnimationComplete", "()V");
            // Uses the CallVoidMethod overload without an argument array, matching the
            // parameterless signature.
            JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAnimationComplete);
        }

        /// <summary>
        /// Like cb_onAnimationComplete, but for onAnnotationCreated, which carries one string
        /// argument.
        /// </summary>
        static Delegate? cb_onAnnotationCreated_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnAnnotationCreated_Ljava_lang_String_Handler ()
        {
            if (cb_onAnnotationCreated_Ljava_lang_String_ == null)
                cb_onAnnotationCreated_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAnnotationCreated_Ljava_lang_String_);
            return cb_onAnnotationCreated_Ljava_lang_String_;
        }

        /// <summary>
        /// native_annotationId is a JNI string reference owned by the Java caller.
        /// </summary>
        static void n_OnAnnotationCreated_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_annotationId)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Converts the Java string into a managed string without taking over the JNI
            // reference.
            string __annotationId = JNIEnv.GetString (native_annotationId, JniHandleOwnership.DoNotTransfer)!;
            __this.OnAnnotationCreated (__annotationId);
        }
#pragma warning restore 0169

        /// <summary>
        /// Per-instance cache of the onAnnotationCreated method ID; zero means it has not been
        /// looked up yet. Because class_ref is per instance, each wrapper resolves the ID against
        /// its own object's class.
        /// </summary>
        IntPtr id_onAnnotationCreated_Ljava_lang_String_;
        /// <summary>
        /// Each method here that takes only one string follows the same steps: resolve and cache
        /// the method ID, create a Java string, pass it in a one-slot stack-allocated argument
        /// array, make the call, then delete the string's local reference.
        /// </summary>
        public unsafe void OnAnnotationCreated (string? annotationId)
        {
            if (id_onAnnotationCreated_Ljava_lang_String_ == IntPtr.Zero)
                id_onAnnotationCreated_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onAnnotationCreated", "(Ljava/lang/String;)V");
            // NewString creates a new local reference that this method owns and must release.
            IntPtr native_annotationId = JNIEnv.NewString (annotationId);
            // stackalloc places the JValue argument array on the stack, so it needs no freeing and
            // is gone when the method returns. Its length must match the number of parameters in
            // the JNI signature.
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_annotationId);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAnnotationCreated_Ljava_lang_String_, __args);
            // Deleting the local reference after the call stops local references from accumulating
            // when many callbacks run in one native frame.
            JNIEnv.DeleteLocalRef (native_annotationId);
        }

        static Delegate? cb_onAnnotationDestroyed_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnAnnotationDestroyed_Ljava_lang_String_Handler ()
        {
            if (cb_onAnnotationDestroyed_Ljava_lang_String_ == null)
                cb_onAnnotationDestroyed_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAnnotationDestroyed_Ljava_lang_String_);
            return cb_onAnnotationDestroyed_Ljava_lang_String_;
        }

        /// <summary>
        /// Same conversion path as the created callback, forwarding the identifier to
        /// OnAnnotationDestroyed.
        /// </summary>
        static void n_OnAnnotationDestroyed_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_annotationId)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __annotationId = JNIEnv.GetString (native_annotationId, JniHandleOwnership.DoNotTransfer)!;
            __this.OnAnnotationDestroyed (__annotationId);
        }
#pragma warning restore 0169

        IntPtr id_onAnnotationDestroyed_Ljava_lang_String_;
        public unsafe void OnAnnotationDestroyed (string? annotationId)
        {
            // Signature (Ljava/lang/String;)V means one java.lang.String parameter and a void
            // return.
            if (id_onAnnotationDestroyed_Ljava_lang_String_ == IntPtr.Zero)
                id_onAnnotationDestroyed_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onAnnotationDestroyed", "(Ljava/lang/String;)V");
            IntPtr native_annotationId = JNIEnv.NewString (annotationId);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_annotationId);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAnnotationDestroyed_Ljava_lang_String_, __args);
            // Releases the string created above; the call has already returned, so Java no longer
            // needs this local reference.
            JNIEnv.DeleteLocalRef (native_annotationId);
        }

        static Delegate? cb_onAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_;
#pragma warning disable 0169
        static Delegate GetOnAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_Handler ()
        {
            if (cb_onAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_ == null)
                cb_onAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_);
            return cb_onAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_;
        }

        /// <summary>
        /// Java-to-managed path for an annotation object: both the target and the HKAnnotation
        /// argument are wrapped with DoNotTransfer.
        /// </summary>
        static void n_OnAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_annotation)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // GetObject returns a managed HKAnnotation peer for the Java object without taking
            // ownership of the reference.
            global::Com.Rentania.Humansdk.HKAnnotation? __annotation = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKAnnotation> (native_annotation, JniHandleOwnership.DoNotTransfer)!;
            __this.OnAnnotationUpdated (__annotation);
        }
#pragma warning restore 0169

        IntPtr id_onAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_;
        /// <summary>
        /// Object arguments are passed by their existing Handle. Unlike the string methods, no new
        /// local reference is created, so none is deleted afterwards.
        /// </summary>
        public unsafe void OnAnnotationUpdated (global::Com.Rentania.Humansdk.HKAnnotation? annotation)
        {
            if (id_onAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_ == IntPtr.Zero)
                id_onAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_ = JNIEnv.GetMethodID (class_ref, "onAnnotationUpdated", "(Lcom/rentania/humansdk/HKAnnotation;)V");
            JValue* __args = stackalloc JValue [1];
            // A null annotation is passed to Java as a zero handle, which JNI treats as a Java
            // null.
            __args [0] = new JValue (annotation == null ? IntPtr.Zero : ((global::Java.Lang.Object) annotation).Handle);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_, __args);
        }

        static Delegate? cb_onAnnotationsShown_Ljava_lang_Boolean_;
#pragma warning disable 0169
        static Delegate GetOnAnnotationsShown_Ljava_lang_Boolean_Handler ()
        {
            if (cb_onAnnotationsShown_Ljava_lang_Boolean_ == null)
                cb_onAnnotationsShown_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAnnotationsShown_Ljava_lang_Boolean_);
            return cb_onAnnotationsShown_Ljava_lang_Boolean_;
        }

        /// <summary>
        /// native_isShown refers to a boxed java.lang.Boolean, not a primitive boolean, so it can
        /// carry null as a third value.
        /// </summary>
        static void n_OnAnnotationsShown_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_isShown)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the Boolean object as Java.Lang.Boolean rather than unboxing it to a C# bool.
            global::Java.Lang.Boolean? __isShown = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_isShown, JniHandleOwnership.DoNotTransfer)!;
            __this.OnAnnotationsShown (__isShown);
        }
#pragma warning restore 0169

        IntPtr id_onAnnotationsShown_Ljava_lang_Boolean_;
        /// <summary>
        /// Takes Java.Lang.Boolean to match the boxed Boolean in the Java signature; callers pass a
        /// Java.Lang.Boolean instance or null.
        /// </summary>
        public unsafe void OnAnnotationsShown (global::Java.Lang.Boolean? isShown)
        {
            if (id_onAnnotationsShown_Ljava_lang_Boolean_ == IntPtr.Zero)
                id_onAnnotationsShown_Ljava_lang_Boolean_ = JNIEnv.GetMethodID (class_ref, "onAnnotationsShown", "(Ljava/lang/Boolean;)V");
            JValue* __args = stackalloc JValue [1];
            // Null becomes a zero handle; otherwise the Boolean object's own handle is passed.
            __args [0] = new JValue (isShown == null ? IntPtr.Zero : ((global::Java.Lang.Object) isShown).Handle);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAnnotationsShown_Ljava_lang_Boolean_, __args);
        }

        static Delegate? cb_onCameraUpdated_Lcom_rentania_humansdk_HKCamera_;
#pragma warning disable 0169
        static Delegate GetOnCameraUpdated_Lcom_rentania_humansdk_HKCamera_Handler ()
        {
            if (cb_onCameraUpdated_Lcom_rentania_humansdk_HKCamera_ == null)
                cb_onCameraUpdated_Lcom_rentania_humansdk_HKCamera_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnCameraUpdated_Lcom_rentania_humansdk_HKCamera_);
            return cb_onCameraUpdated_Lcom_rentania_humansdk_HKCamera_;
        }

        /// <summary>
        /// The camera object arrives as a borrowed reference and is wrapped as HKCamera before
        /// forwarding.
        /// </summary>
        static void n_OnCameraUpdated_Lcom_rentania_humansdk_HKCamera_ (IntPtr jnienv, IntPtr native__this, IntPtr native_camera)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Rentania.Humansdk.HKCamera? __camera = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKCamera> (native_camera, JniHandleOwnership.DoNotTransfer)!;
            __this.OnCameraUpdated (__camera);
        }
#pragma warning restore 0169

        IntPtr id_onCameraUpdated_Lcom_rentania_humansdk_HKCamera_;
        /// <summary>
        /// Sends an HKCamera peer to Java by its handle; the peer keeps ownership of its reference.
        /// </summary>
        public unsafe void OnCameraUpdated (global::Com.Rentania.Humansdk.HKCamera? camera)
        {
            // The signature names the Java HKCamera class as the single parameter type, with a
            // void return.
            if (id_onCameraUpdated_Lcom_rentania_humansdk_HKCamera_ == IntPtr.Zero)
                id_onCameraUpdated_Lcom_rentania_humansdk_HKCamera_ = JNIEnv.GetMethodID (class_ref, "onCameraUpdated", "(Lcom/rentania/humansdk/HKCamera;)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (camera == null ? IntPtr.Zero : ((global::Java.Lang.Object) camera).Handle);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCameraUpdated_Lcom_rentania_humansdk_HKCamera_, __args);
        }

        static Delegate? cb_onChapterTransition_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnChapterTransition_Ljava_lang_String_Handler ()
        {
            if (cb_onChapterTransition_Ljava_lang_String_ == null)
                cb_onChapterTransition_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnChapterTransition_Ljava_lang_String_);
            return cb_onChapterTransition_Ljava_lang_String_;
        }

        /// <summary>
        /// Forwards chapter changes from Java to the managed implementation as a managed string.
        /// </summary>
        static void n_OnChapterTransition_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_chapterId)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __chapterId = JNIEnv.GetString (native_chapterId, JniHandleOwnership.DoNotTransfer)!;
            __this.OnChapterTransition (__chapterId);
        }
#pragma warning restore 0169

        IntPtr id_onChapterTransition_Ljava_lang_String_;
        /// <summary>
        /// Uses the same create, call and delete string sequence as the other single-string
        /// methods.
        /// </summary>
        public unsafe void OnChapterTransition (string? chapterId)
        {
            if (id_onChapterTransition_Ljava_lang_String_ == IntPtr.Zero)
                id_onChapterTransition_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onChapterTransition", "(Ljava/lang/String;)V");
            IntPtr native_chapterId = JNIEnv.NewString (chapterId);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_chapterId);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onChapterTransition_Ljava_lang_String_, __args);
            // The local reference for the chapter id is released after the Java method returns.
            JNIEnv.DeleteLocalRef (native_chapterId);
        }

        static Delegate? cb_onModelLoadError_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnModelLoadError_Ljava_lang_String_Handler ()
        {
            if (cb_onModelLoadError_Ljava_lang_String_ == null)
                cb_onModelLoadError_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnModelLoadError_Ljava_lang_String_);
            return cb_onModelLoadError_Ljava_lang_String_;
        }

        /// <summary>
        /// Only the model identifier crosses the boundary for this error callback.
        /// </summary>
        static void n_OnModelLoadError_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_modelId)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __modelId = JNIEnv.GetString (native_modelId, JniHandleOwnership.DoNotTransfer)!;
            __this.OnModelLoadError (__modelId);
        }
#pragma warning restore 0169

        IntPtr id_onModelLoadError_Ljava_lang_String_;
        /// <summary>
        /// Sends the model identifier as a new Java string and releases it afterwards.
        /// </summary>
        public unsafe void OnModelLoadError (string? modelId)
        {
            if (id_onModelLoadError_Ljava_lang_String_ == IntPtr.Zero)
                id_onModelLoadError_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onModelLoadError", "(Ljava/lang/String;)V");
            IntPtr native_modelId = JNIEnv.NewString (modelId);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_modelId);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onModelLoadError_Ljava_lang_String_, __args);
            JNIEnv.DeleteLocalRef (native_modelId);
        }

        static Delegate? cb_onModelLoaded_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnModelLoaded_Ljava_lang_String_Handler ()
        {
            if (cb_onModelLoaded_Ljava_lang_String_ == null)
                cb_onModelLoaded_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnModelLoaded_Ljava_lang_String_);
            return cb_onModelLoaded_Ljava_lang_String_;
        }

        /// <summary>
        /// Same borrowed-string conversion as n_OnModelLoadError, forwarding to OnModelLoaded.
        /// </summary>
        static void n_OnModelLoaded_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_modelId)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __modelId = JNIEnv.GetString (native_modelId, JniHandleOwnership.DoNotTransfer)!;
            __this.OnModelLoaded (__modelId);
        }
#pragma warning restore 0169

        IntPtr id_onModelLoaded_Ljava_lang_String_;
        /// <summary>
        /// Per-call cost after the first call is one string creation and one deletion, since the
        /// method ID is already cached.
        /// </summary>
        public unsafe void OnModelLoaded (string? modelId)
        {
            if (id_onModelLoaded_Ljava_lang_String_ == IntPtr.Zero)
                id_onModelLoaded_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onModelLoaded", "(Ljava/lang/String;)V");
            IntPtr native_modelId = JNIEnv.NewString (modelId);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_modelId);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onModelLoaded_Ljava_lang_String_, __args);
            JNIEnv.DeleteLocalRef (native_modelId);
        }

        /// <summary>
        /// Cached delegate for onObjectColor. It uses a different delegate type from the
        /// single-argument handlers because n_OnObjectColor takes four parameters.
        /// </summary>
        static Delegate? cb_onObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_;
#pragma warning disable 0169
        static Delegate GetOnObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_Handler ()
        {
            if (cb_onObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_ == null)
                cb_onObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_);
            return cb_onObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_;
        }

        /// <summary>
        /// Receives an object id string and an HKColor object, both borrowed from the Java caller.
        /// </summary>
        static void n_OnObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_ (IntPtr jnienv, IntPtr native__this, IntPtr native_objectId, IntPtr native_color)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Rentania.Humansdk.HKColor? __color = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKColor> (native_color, JniHandleOwnership.DoNotTransfer)!;
            __this.OnObjectColor (__objectId, __color);
        }
#pragma warning restore 0169

        IntPtr id_onObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_;
        /// <summary>
        /// Mixes the two argument kinds: the id needs a new Java string, while the color is passed
        /// by its existing handle.
        /// </summary>
        public unsafe void OnObjectColor (string? objectId, global::Com.Rentania.Humansdk.HKColor? color)
        {
            if (id_onObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_ == IntPtr.Zero)
                id_onObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_ = JNIEnv.GetMethodID (class_ref, "onObjectColor", "(Ljava/lang/String;Lcom/rentania/humansdk/HKColor;)V");
            IntPtr native_objectId = JNIEnv.NewString (objectId);
            // Two slots, in the same order as the signature: slot 0 holds the String and slot 1
            // the HKColor.
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (native_objectId);
            __args [1] = new JValue (color == null ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_, __args);
            // Only the string reference is deleted; the color handle belongs to its managed peer.
            JNIEnv.DeleteLocalRef (native_objectId);
        }

        static Delegate? cb_onObjectDeselected_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnObjectDeselected_Ljava_lang_String_Handler ()
        {
            if (cb_onObjectDeselected_Ljava_lang_String_ == null)
                cb_onObjectDeselected_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnObjectDeselected_Ljava_lang_String_);
            return cb_onObjectDeselected_Ljava_lang_String_;
        }

        /// <summary>
        /// Forwards deselection of an object by its id string.
        /// </summary>
        static void n_OnObjectDeselected_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_objectId)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
            __this.OnObjectDeselected (__objectId);
        }
#pragma warning restore 0169

        IntPtr id_onObjectDeselected_Ljava_lang_String_;
        public unsafe void OnObjectDeselected (string? objectId)
        {
            if (id_onObjectDeselected_Ljava_lang_String_ == IntPtr.Zero)
                id_onObjectDeselected_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onObjectDeselected", "(Ljava/lang/String;)V");
            IntPtr native_objectId = JNIEnv.NewString (objectId);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_objectId);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onObjectDeselected_Ljava_lang_String_, __args);
            JNIEnv.DeleteLocalRef (native_objectId);
        }

        /// <summary>
        /// Cached delegate for onObjectPicked, the only callback here whose argument is a Java
        /// array.
        /// </summary>
        static Delegate? cb_onObjectPicked_Ljava_lang_String_arrayD;
#pragma warning disable 0169
        static Delegate GetOnObjectPicked_Ljava_lang_String_arrayDHandler ()
        {
            if (cb_onObjectPicked_Ljava_lang_String_arrayD == null)
                cb_onObjectPicked_Ljava_lang_String_arrayD = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnObjectPicked_Ljava_lang_String_arrayD);
            return cb_onObjectPicked_Ljava_lang_String_arrayD;
        }

        /// <summary>
        /// native_position is a Java double[]; it is copied into a new managed array instead of
        /// being wrapped.
        /// </summary>
        static void n_OnObjectPicked_Ljava_lang_String_arrayD (IntPtr jnienv, IntPtr native__this, IntPtr native_objectId, IntPtr native_position)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
            // GetArray makes a managed copy of the Java double array's elements.
            double[]? __position = (double[]?) JNIEnv.GetArray (native_position, JniHandleOwnership.DoNotTransfer, typeof (double));
            __this.OnObjectPicked (__objectId, __position);
            // After the managed handler returns, any values it wrote into the managed copy are
            // written back into the Java array, so Java sees the changes. A null array skips the
            // copy.
            if (__position != null) {
                JNIEnv.CopyArray (__position, native_position);
            }
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID cache for onObjectPicked, whose JNI signature takes a String and a double[].
        /// </summary>
        IntPtr id_onObjectPicked_Ljava_lang_String_arrayD;
        /// <summary>
        /// Mirror of n_OnObjectPicked: the managed array is copied into a new Java array before the
        /// call and copied back after it, so writes made by Java reach the caller. For example, if
        /// position is {1.0, 2.0, 3.0} and the Java method sets element 0 to 5.0, position is {5.0,
        /// 2.0, 3.0} after the call.
        /// </summary>
        public unsafe void OnObjectPicked (string? objectId, double[]? position)
        {
            if (id_onObjectPicked_Ljava_lang_String_arrayD == IntPtr.Zero)
                id_onObjectPicked_Ljava_lang_String_arrayD = JNIEnv.GetMethodID (class_ref, "onObjectPicked", "(Ljava/lang/String;[D)V");
            IntPtr native_objectId = JNIEnv.NewString (objectId);
            // NewArray creates a Java double[] holding a copy of the managed elements.
            IntPtr native_position = JNIEnv.NewArray (position);
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (native_objectId);
            __args [1] = new JValue (native_position);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onObjectPicked_Ljava_lang_String_arrayD, __args);
            JNIEnv.DeleteLocalRef (native_objectId);
            // The copy-back and the release of the array reference both happen only when position
            // is not null.
            if (position != null) {
                JNIEnv.CopyArray (native_position, position);
                JNIEnv.DeleteLocalRef (native_position);
            }
        }

        static Delegate? cb_onObjectSelected_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnObjectSelected_Ljava_lang_String_Handler ()
        {
            if (cb_onObjectSelected_Ljava_lang_String_ == null)
                cb_onObjectSelected_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnObjectSelected_Ljava_lang_String_);
            return cb_onObjectSelected_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed selection callback; the id is converted to a managed string first.
        /// </summary>
        static void n_OnObjectSelected_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_objectId)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __objectId = JNIEnv.GetString (native_objectId, JniHandleOwnership.DoNotTransfer)!;
            __this.OnObjectSelected (__objectId);
        }
#pragma warning restore 0169

        IntPtr id_onObjectSelected_Ljava_lang_String_;
        /// <summary>
        /// Sends a selection by object id through the shared string sequence.
        /// </summary>
        public unsafe void OnObjectSelected (string? objectId)
        {
            if (id_onObjectSelected_Ljava_lang_String_ == IntPtr.Zero)
                id_onObjectSelected_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onObjectSelected", "(Ljava/lang/String;)V");
            IntPtr native_objectId = JNIEnv.NewString (objectId);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_objectId);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onObjectSelected_Ljava_lang_String_, __args);
            JNIEnv.DeleteLocalRef (native_objectId);
        }

        static Delegate? cb_onObjectsShown_Ljava_util_Map_;
#pragma warning disable 0169
        static Delegate GetOnObjectsShown_Ljava_util_Map_Handler ()
        {
            if (cb_onObjectsShown_Ljava_util_Map_ == null)
                cb_onObjectsShown_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnObjectsShown_Ljava_util_Map_);
            return cb_onObjectsShown_Ljava_util_Map_;
        }

        /// <summary>
        /// Java-to-managed path for a java.util.Map argument.
        /// </summary>
        static void n_OnObjectsShown_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_objects)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // FromJniHandle presents the Java Map as an IDictionary with string keys and
            // Java.Lang.Object values, borrowing the reference rather than owning it.
            System.Collections.Generic.IDictionary<string, Java.Lang.Object?>? __objects = global::Android.Runtime.JavaDictionary<string, Java.Lang.Object?>.FromJniHandle (native_objects, JniHandleOwnership.DoNotTransfer)!;
            __this.OnObjectsShown (__objects);
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID cache for onObjectsShown, zero until the first call.
        /// </summary>
        IntPtr id_onObjectsShown_Ljava_util_Map_;
        /// <summary>
        /// Converts the dictionary to a Java Map for the call and frees that Map's local reference
        /// afterwards.
        /// </summary>
        public unsafe void OnObjectsShown (global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object?>? objects)
        {
            if (id_onObjectsShown_Ljava_util_Map_ == IntPtr.Zero)
                id_onObjectsShown_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "onObjectsShown", "(Ljava/util/Map;)V");
            // ToLocalJniHandle returns a local reference that this method owns, which is why it is
            // deleted after the call like a created string.
            IntPtr native_objects = global::Android.Runtime.JavaDictionary<string, Java.Lang.Object?>.ToLocalJniHandle (objects);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_objects);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onObjectsShown_Ljava_util_Map_, __args);
            JNIEnv.DeleteLocalRef (native_objects);
        }

        static Delegate? cb_onSceneCapture_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnSceneCapture_Ljava_lang_String_Handler ()
        {
            if (cb_onSceneCapture_Ljava_lang_String_ == null)
                cb_onSceneCapture_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSceneCapture_Ljava_lang_String_);
            return cb_onSceneCapture_Ljava_lang_String_;
        }

        /// <summary>
        /// Scene capture data arrives as a string and is forwarded unchanged after conversion.
        /// </summary>
        static void n_OnSceneCapture_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_captureString)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __captureString = JNIEnv.GetString (native_captureString, JniHandleOwnership.DoNotTransfer)!;
            __this.OnSceneCapture (__captureString);
        }
#pragma warning restore 0169

        IntPtr id_onSceneCapture_Ljava_lang_String_;
        /// <summary>
        /// Passes the capture string to Java through the same single-string sequence.
        /// </summary>
        public unsafe void OnSceneCapture (string? captureString)
        {
            if (id_onSceneCapture_Ljava_lang_String_ == IntPtr.Zero)
                id_onSceneCapture_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onSceneCapture", "(Ljava/lang/String;)V");
            IntPtr native_captureString = JNIEnv.NewString (captureString);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_captureString);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSceneCapture_Ljava_lang_String_, __args);
            JNIEnv.DeleteLocalRef (native_captureString);
        }

        static Delegate? cb_onSceneInit_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOnSceneInit_Ljava_lang_String_Handler ()
        {
            if (cb_onSceneInit_Ljava_lang_String_ == null)
                cb_onSceneInit_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSceneInit_Ljava_lang_String_);
            return cb_onSceneInit_Ljava_lang_String_;
        }

        /// <summary>
        /// Forwards the title string from Java's onSceneInit call to the managed implementation.
        /// </summary>
        static void n_OnSceneInit_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string __title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer)!;
            __this.OnSceneInit (__title);
        }
#pragma warning restore 0169

        IntPtr id_onSceneInit_Ljava_lang_String_;
        /// <summary>
        /// Sends the title as a new Java string, released once the call returns.
        /// </summary>
        public unsafe void OnSceneInit (string? title)
        {
            if (id_onSceneInit_Ljava_lang_String_ == IntPtr.Zero)
                id_onSceneInit_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onSceneInit", "(Ljava/lang/String;)V");
            IntPtr native_title = JNIEnv.NewString (title);
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_title);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSceneInit_Ljava_lang_String_, __args);
            JNIEnv.DeleteLocalRef (native_title);
        }

        static Delegate? cb_onSceneRestore;
#pragma warning disable 0169
        static Delegate GetOnSceneRestoreHandler ()
        {
            if (cb_onSceneRestore == null)
                cb_onSceneRestore = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnSceneRestore);
            return cb_onSceneRestore;
        }

        /// <summary>
        /// There are no arguments besides the target object, so only the target needs wrapping.
        /// </summary>
        static void n_OnSceneRestore (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.OnSceneRestore ();
        }
#pragma warning restore 0169

        IntPtr id_onSceneRestore;
        /// <summary>
        /// No argument array is built; the overload used below passes no parameters, matching the
        /// ()V signature.
        /// </summary>
        public void OnSceneRestore ()
        {
            if (id_onSceneRestore == IntPtr.Zero)
                id_onSceneRestore = JNIEnv.GetMethodID (class_ref, "onSceneRestore", "()V");
            JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onSceneRestore);
        }

        /// <summary>
        /// Cached delegate for onScreenshot, whose argument is an Android Bitmap.
        /// </summary>
        static Delegate? cb_onScreenshot_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
        static Delegate GetOnScreenshot_Landroid_graphics_Bitmap_Handler ()
        {
            if (cb_onScreenshot_Landroid_graphics_Bitmap_ == null)
                cb_onScreenshot_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnScreenshot_Landroid_graphics_Bitmap_);
            return cb_onScreenshot_Landroid_graphics_Bitmap_;
        }

        static void n_OnScreenshot_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_image)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The Bitmap arrives as a borrowed reference and is wrapped as
            // Android.Graphics.Bitmap.
            global::Android.Graphics.Bitmap? __image = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_image, JniHandleOwnership.DoNotTransfer)!;
            __this.OnScreenshot (__image);
        }
#pragma warning restore 0169

        IntPtr id_onScreenshot_Landroid_graphics_Bitmap_;
        /// <summary>
        /// Passes the Bitmap's existing handle, or zero for null; nothing is created, so nothing is
        /// deleted.
        /// </summary>
        public unsafe void OnScreenshot (global::Android.Graphics.Bitmap? image)
        {
            if (id_onScreenshot_Landroid_graphics_Bitmap_ == IntPtr.Zero)
                id_onScreenshot_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "onScreenshot", "(Landroid/graphics/Bitmap;)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (image == null ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onScreenshot_Landroid_graphics_Bitmap_, __args);
        }

        static Delegate? cb_onTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_;
#pragma warning disable 0169
        static Delegate GetOnTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_Handler ()
        {
            if (cb_onTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_ == null)
                cb_onTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_);
            return cb_onTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_;
        }

        /// <summary>
        /// The timeline object is wrapped as HKTimeline from a borrowed reference.
        /// </summary>
        static void n_OnTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_ (IntPtr jnienv, IntPtr native__this, IntPtr native_timeline)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Rentania.Humansdk.HKTimeline? __timeline = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HKTimeline> (native_timeline, JniHandleOwnership.DoNotTransfer)!;
            __this.OnTimelineUpdated (__timeline);
        }
#pragma warning restore 0169

        IntPtr id_onTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_;
        /// <summary>
        /// Object-argument method: one slot holding the timeline's handle, or zero.
        /// </summary>
        public unsafe void OnTimelineUpdated (global::Com.Rentania.Humansdk.HKTimeline? timeline)
        {
            if (id_onTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_ == IntPtr.Zero)
                id_onTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_ = JNIEnv.GetMethodID (class_ref, "onTimelineUpdated", "(Lcom/rentania/humansdk/HKTimeline;)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (timeline == null ? IntPtr.Zero : ((global::Java.Lang.Object) timeline).Handle);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_, __args);
        }

        static Delegate? cb_onXrayEnabled_Ljava_lang_Boolean_;
#pragma warning disable 0169
        static Delegate GetOnXrayEnabled_Ljava_lang_Boolean_Handler ()
        {
            if (cb_onXrayEnabled_Ljava_lang_Boolean_ == null)
                cb_onXrayEnabled_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnXrayEnabled_Ljava_lang_Boolean_);
            return cb_onXrayEnabled_Ljava_lang_Boolean_;
        }

        /// <summary>
        /// Boxed Boolean argument, handled like the one in
        /// n_OnAnnotationsShown_Ljava_lang_Boolean_.
        /// </summary>
        static void n_OnXrayEnabled_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_isEnabled)
        {
            global::Com.Rentania.Humansdk.IHKHumanInterface? __this = global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.IHKHumanInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Java.Lang.Boolean? __isEnabled = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_isEnabled, JniHandleOwnership.DoNotTransfer)!;
            __this.OnXrayEnabled (__isEnabled);
        }
#pragma warning restore 0169

        IntPtr id_onXrayEnabled_Ljava_lang_Boolean_;
        /// <summary>
        /// Passes the Boolean object's handle, so a null isEnabled reaches Java as null rather than
        /// false.
        /// </summary>
        public unsafe void OnXrayEnabled (global::Java.Lang.Boolean? isEnabled)
        {
            if (id_onXrayEnabled_Ljava_lang_Boolean_ == IntPtr.Zero)
                id_onXrayEnabled_Ljava_lang_Boolean_ = JNIEnv.GetMethodID (class_ref, "onXrayEnabled", "(Ljava/lang/Boolean;)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (isEnabled == null ? IntPtr.Zero : ((global::Java.Lang.Object) isEnabled).Handle);
            JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onXrayEnabled_Ljava_lang_Boolean_, __args);
        }
        /// <summary>
        /// Static peer-member table keyed by the Java interface's JNI name; java_class_ref,
        /// JniPeerMembers and ThresholdType all read it. It is the only static field with an
        /// initializer, so it is set during type initialization before any of those members can
        /// run.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/rentania/humansdk/HKHumanInterface", typeof (IHKHumanInterfaceInvoker));
    }
}
