namespace Infrastructure.Models.Service
{ 
   /// <summary>
   /// Local named-pipe addresses; the client and the service must use the same values.
   /// </summary>
   public static class ServiceConstants 
   {
       /// <summary>
       /// Returns full endpoint address for Color LED service
       /// </summary>
       /// <returns></returns>
       public static string GetEndpoint_Color()
       {
           return Uri_Color + "/" + WCFServiceName_Color;
       }

       /// <summary>
       /// Returns full endpoint address for settings service
       /// </summary>
       /// <returns></returns>
       public static string GetEndpoint_Settings()
       {
           return Uri_Settings + "/" + WCFServiceName_Settings;
       }


       public static string Uri_Color = @"net.pipe://localhost/LEDManagerColor"; 
       public static string WCFServiceName_Color = "LEDColorService"; 

       public static string Uri_Settings = @"net.pipe://localhost/LEDManagerSettings"; 
       public static string WCFServiceName_Settings = "TraySettingsService"; 

       public static string WindowsServiceName = "LEDManagerColorService";

   }
}
