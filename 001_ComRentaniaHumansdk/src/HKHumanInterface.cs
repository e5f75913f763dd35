using Android.Runtime;
using Java.Interop;
using Java.Lang;
using System;
using System.Collections.Generic;

namespace Com.Rentania.Humansdk
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']"
    [Register("com/rentania/humansdk/HKHumanInterface", "", "Com.Rentania.Humansdk.IHKHumanInterfaceInvoker")]
    public interface IHKHumanInterface : IJavaObject, IDisposable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onAnimationComplete' and count(parameter)=0]"
        [Register("onAnimationComplete", "()V", "GetOnAnimationCompleteHandler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnAnimationComplete();
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onAnnotationCreated' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onAnnotationCreated", "(Ljava/lang/String;)V", "GetOnAnnotationCreated_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnAnnotationCreated(string annotationId);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onAnnotationDestroyed' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onAnnotationDestroyed", "(Ljava/lang/String;)V", "GetOnAnnotationDestroyed_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnAnnotationDestroyed(string annotationId);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onAnnotationUpdated' and count(parameter)=1 and parameter[1][@type='com.rentania.humansdk.HKAnnotation']]"
        [Register("onAnnotationUpdated", "(Lcom/rentania/humansdk/HKAnnotation;)V", "GetOnAnnotationUpdated_Lcom_rentania_humansdk_HKAnnotation_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnAnnotationUpdated(HKAnnotation annotation);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onAnnotationsShown' and count(parameter)=1 and parameter[1][@type='java.lang.Boolean']]"
        [Register("onAnnotationsShown", "(Ljava/lang/Boolean;)V", "GetOnAnnotationsShown_Ljava_lang_Boolean_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnAnnotationsShown(Java.Lang.Boolean isShown);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onCameraUpdated' and count(parameter)=1 and parameter[1][@type='com.rentania.humansdk.HKCamera']]"
        [Register("onCameraUpdated", "(Lcom/rentania/humansdk/HKCamera;)V", "GetOnCameraUpdated_Lcom_rentania_humansdk_HKCamera_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnCameraUpdated(HKCamera camera);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onChapterTransition' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onChapterTransition", "(Ljava/lang/String;)V", "GetOnChapterTransition_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnChapterTransition(string chapterId);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onModelLoadError' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onModelLoadError", "(Ljava/lang/String;)V", "GetOnModelLoadError_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnModelLoadError(string modelId);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onModelLoaded' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onModelLoaded", "(Ljava/lang/String;)V", "GetOnModelLoaded_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnModelLoaded(string modelId);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onObjectColor' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.rentania.humansdk.HKColor']]"
        [Register("onObjectColor", "(Ljava/lang/String;Lcom/rentania/humansdk/HKColor;)V", "GetOnObjectColor_Ljava_lang_String_Lcom_rentania_humansdk_HKColor_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnObjectColor(string objectId, HKColor color);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onObjectDeselected' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onObjectDeselected", "(Ljava/lang/String;)V", "GetOnObjectDeselected_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnObjectDeselected(string objectId);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onObjectPicked' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double[]']]"
        [Register("onObjectPicked", "(Ljava/lang/String;[D)V", "GetOnObjectPicked_Ljava_lang_String_arrayDHandler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnObjectPicked(string objectId, double[] position);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onObjectSelected' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onObjectSelected", "(Ljava/lang/String;)V", "GetOnObjectSelected_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnObjectSelected(string objectId);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onObjectsShown' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
        [Register("onObjectsShown", "(Ljava/util/Map;)V", "GetOnObjectsShown_Ljava_util_Map_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnObjectsShown(System.Collections.Generic.IDictionary<string, Java.Lang.Object> objects);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onSceneCapture' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onSceneCapture", "(Ljava/lang/String;)V", "GetOnSceneCapture_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnSceneCapture(string captureString);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onSceneInit' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onSceneInit", "(Ljava/lang/String;)V", "GetOnSceneInit_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnSceneInit(string title);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onSceneRestore' and count(parameter)=0]"
        [Register("onSceneRestore", "()V", "GetOnSceneRestoreHandler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnSceneRestore();
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onScreenshot' and count(parameter)=1 and parameter[1][@type='android.graphics.Bitmap']]"
        [Register("onScreenshot", "(Landroid/graphics/Bitmap;)V", "GetOnScreenshot_Landroid_graphics_Bitmap_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnScreenshot(Android.Graphics.Bitmap image);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onTimelineUpdated' and count(parameter)=1 and parameter[1][@type='com.rentania.humansdk.HKTimeline']]"
        [Register("onTimelineUpdated", "(Lcom/rentania/humansdk/HKTimeline;)V", "GetOnTimelineUpdated_Lcom_rentania_humansdk_HKTimeline_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnTimelineUpdated(HKTimeline timeline);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKHumanInterface']/method[@name='onXrayEnabled' and count(parameter)=1 and parameter[1][@type='java.lang.Boolean']]"
        [Register("onXrayEnabled", "(Ljava/lang/Boolean;)V", "GetOnXrayEnabled_Ljava_lang_Boolean_Handler:Com.Rentania.Humansdk.IHKHumanInterfaceInvoker, HumanKitKotlinBinding")]
        void OnXrayEnabled(Java.Lang.Boolean isEnabled);
        
    }
}
