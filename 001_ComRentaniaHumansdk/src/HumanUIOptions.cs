/*
 * Mirrors a Java enum so that C# can name its constants and pass them to HKUI.SetOption. Each
 * static property reads one public static field of the Java enum on every access and returns a C#
 * wrapper for that constant; nothing is cached on the C# side. ValueOf and Values call the enum's
 * static lookup methods. The class is sealed and its constructor internal, so C# code cannot
 * create new constants; wrappers are made only for objects that Java already has. All Java access
 * goes through _members.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Rentania.Humansdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']"
	[global::Android.Runtime.RegisterAttribute ("com/rentania/humansdk/HumanUIOptions", DoNotGenerateAcw=true)]
	public sealed class HumanUIOptions : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='all']"
		[Register ("all")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? All {
			get {
				// Reads the static field by name and signature each time. TransferLocalRef lets
				// GetObject take over the returned local reference, so none is deleted here.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("all.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='anatomyLabels']"
		[Register ("anatomyLabels")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? AnatomyLabels {
			get {
				// Uses the same static-field lookup as All, for the anatomyLabels constant.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("anatomyLabels.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='animation']"
		[Register ("animation")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Animation {
			get {
				IntPtr __ret = _members.StaticFields.GetObjectValue ("animation.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='audio']"
		[Register ("audio")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Audio {
			get {
				// Uses the same lookup pattern as All. A Java enum constant is a single object, so
				// every read of this property refers to the same Java object.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("audio.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='draw']"
		[Register ("draw")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Draw {
			get {
				IntPtr __ret = _members.StaticFields.GetObjectValue ("draw.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='help']"
		[Register ("help")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Help {
			get {
				// Uses the same lookup as All, for the help constant.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("help.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='info']"
		[Register ("info")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Info {
			get {
				IntPtr __ret = _members.StaticFields.GetObjectValue ("info.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='labelList']"
		[Register ("labelList")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? LabelList {
			get {
				// Uses the same lookup as All, for the labelList constant.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("labelList.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='layers']"
		[Register ("layers")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Layers {
			get {
				IntPtr __ret = _members.StaticFields.GetObjectValue ("layers.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='nav']"
		[Register ("nav")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Nav {
			get {
				// Uses the same lookup as All, for the nav constant.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("nav.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='objects']"
		[Register ("objects")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Objects {
			get {
				IntPtr __ret = _members.StaticFields.GetObjectValue ("objects.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='onDemand']"
		[Register ("onDemand")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? OnDemand {
			get {
				// Uses the same lookup as All, for the onDemand constant.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("onDemand.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='quizEnabled']"
		[Register ("quizEnabled")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? QuizEnabled {
			get {
				IntPtr __ret = _members.StaticFields.GetObjectValue ("quizEnabled.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='quizLock']"
		[Register ("quizLock")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? QuizLock {
			get {
				// Uses the same lookup as All, for the quizLock constant.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("quizLock.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='reset']"
		[Register ("reset")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Reset {
			get {
				IntPtr __ret = _members.StaticFields.GetObjectValue ("reset.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='tools']"
		[Register ("tools")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Tools {
			get {
				// Uses the same lookup as All, for the tools constant. For example,
				// ValueOf("tools") yields the same Java constant.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("tools.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/field[@name='tour']"
		[Register ("tour")]
		public static global::Com.Rentania.Humansdk.HumanUIOptions? Tour {
			get {
				// Uses the same lookup as All, for the tour constant.
				IntPtr __ret = _members.StaticFields.GetObjectValue ("tour.Lcom/rentania/humansdk/HumanUIOptions;").Handle;
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Raw handle of the Java enum class that _members resolved. It belongs to _members, so
		/// callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points base-class helpers at this enum's own member table instead of that of
		/// java.lang.Enum.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime that this type's own class is the one
		/// its members belong to. Because the class is sealed, no C# subclass can change this.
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
		/// Only the runtime's wrapping path creates instances, from an existing Java constant;
		/// transfer decides whether the reference is taken over.
		/// </summary>
		internal HumanUIOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/rentania/humansdk/HumanUIOptions;", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public static unsafe global::Com.Rentania.Humansdk.HumanUIOptions? ValueOf (string? name)
		{
			// A null name becomes a zero handle. The finally deletes the name reference even if
			// the call throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Java's Enum.valueOf needs the exact constant name: ValueOf("tools") returns the
				// tools constant. An unknown name, or a null name, makes Java throw, and the error
				// reaches C# as an exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/rentania/humansdk/HumanUIOptions;", __args);
				// The returned local reference is taken over by GetObject, which gives back the
				// wrapper for that constant.
				return global::Java.Lang.Object.GetObject<global::Com.Rentania.Humansdk.HumanUIOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/class[@name='HumanUIOptions']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/rentania/humansdk/HumanUIOptions;", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "Trimming doesn't affect types generated by template")]
		public static unsafe global::Com.Rentania.Humansdk.HumanUIOptions?[]? Values ()
		{
			const string __id = "values.()[Lcom/rentania/humansdk/HumanUIOptions;";
			// Java's values() returns a new array of every constant in declaration order on each
			// call, so changing the result does not affect later calls.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray copies the Java array into a C# array of wrappers and takes over the
			// array's local reference through TransferLocalRef.
			return (global::Com.Rentania.Humansdk.HumanUIOptions?[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Rentania.Humansdk.HumanUIOptions));
		}

		/// <summary>
		/// Keyed by the JNI class name of the enum. The static properties, ValueOf and Values all
		/// resolve their field and method IDs through it.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/rentania/humansdk/HumanUIOptions", typeof (HumanUIOptions));
	}
}
