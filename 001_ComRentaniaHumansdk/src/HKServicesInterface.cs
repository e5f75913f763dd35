using Android.Runtime;
using Java.Interop;
using Java.Lang;
using System;

namespace Com.Rentania.Humansdk
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKServicesInterface']"
    [Register("com/rentania/humansdk/HKServicesInterface", "", "Com.Rentania.Humansdk.IHKServicesInterfaceInvoker")]
    public interface IHKServicesInterface : IJavaObject, IDisposable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKServicesInterface']/method[@name='onInvalidSDK' and count(parameter)=0]"
        [Register("onInvalidSDK", "()V", "GetOnInvalidSDKHandler:Com.Rentania.Humansdk.IHKServicesInterfaceInvoker, HumanKitKotlinBinding")]
        void OnInvalidSDK();
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKServicesInterface']/method[@name='onModelDownloaded' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("onModelDownloaded", "(Ljava/lang/String;)V", "GetOnModelDownloaded_Ljava_lang_String_Handler:Com.Rentania.Humansdk.IHKServicesInterfaceInvoker, HumanKitKotlinBinding")]
        void OnModelDownloaded(string modelId);
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKServicesInterface']/method[@name='onModelsLoaded' and count(parameter)=0]"
        [Register("onModelsLoaded", "()V", "GetOnModelsLoadedHandler:Com.Rentania.Humansdk.IHKServicesInterfaceInvoker, HumanKitKotlinBinding")]
        void OnModelsLoaded();
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.rentania.humansdk']/interface[@name='HKServicesInterface']/method[@name='onValidSDK' and count(parameter)=0]"
        [Register("onValidSDK", "()V", "GetOnValidSDKHandler:Com.Rentania.Humansdk.IHKServicesInterfaceInvoker, HumanKitKotlinBinding")]
        void OnValidSDK();
        
    }
}
