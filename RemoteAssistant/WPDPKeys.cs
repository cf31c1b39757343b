/*
 * Holds the GUIDs and property keys that code using the PortableDeviceApiLib interop needs in
 * order to address Windows Portable Devices commands and properties. Each _tagpropertykey pairs a
 * format GUID (fmtid) with a numeric pid. The keys fall into groups that share one fmtid: common
 * command keys (pids 1001–1003), MTP extension commands (11–18) and their parameters (1001–1014),
 * one event parameter key, client information keys (2–5) and device information keys (3–12). No
 * logic runs here; the only state is the field values, set by the static initializers before the
 * class is first used.
 */
using System;

namespace RemoteAssistant
{
    /// <summary>
    /// Every member is static, so callers read a key as WpdPKeys.Name without creating an instance.
    /// A property key matches only when both its fmtid and its pid match, so the same pid can
    /// appear in several groups without a clash. For example, pid 1001 is the command category
    /// under fmtid F0422A9C-… and the operation code under 4D545058-1A2E-…, and pid 1011 appears
    /// under two different MTP fmtids. The client and device keys build their fmtid with the
    /// Guid(int, short, short, eight bytes) constructor instead of a string; both forms give an
    /// ordinary Guid and compare the same way.
    /// </summary>
    public class WpdPKeys
    {
       /// <summary>
       /// This value is repeated as a literal in the fmtid of every WPD_COMMAND_MTP_EXT_* and
       /// WPD_PROPERTY_MTP_EXT_* key below, except the event parameters key. Within that fmtid,
       /// pids 11–18 name the extension commands and pids 1001–1014 name the parameters those
       /// commands take or return. The keys copy the string instead of referring to this field.
       /// Editing this value therefore leaves those keys unchanged, and the two must be kept equal
       /// by hand.
       /// </summary>
       public static  Guid WPD_CATEGORY_MTP_EXT_VENDOR_OPERATIONS =
            new Guid("4D545058-1A2E-4106-A357-771E0819FC56");

       /// <summary>
       /// This is a standalone Guid rather than a property key. No key in this class uses it as its
       /// fmtid. It shares only its first group with the vendor-operations category Guid above, so
       /// the two stay distinct values.
       /// </summary>
       public static Guid WPD_PROPERTIES_MTP_VENDOR_EXTENDED_DEVICE_PROPS =
    new Guid("4D545058-8900-40B3-8F1D-DC246E1E8370");

       /// <summary>
       /// This is also a standalone Guid with no pid attached, and none of the keys below use it as
       /// their fmtid. It differs from the device-properties Guid above in all groups after the
       /// first.
       /// </summary>
       public static Guid WPD_PROPERTIES_MTP_VENDOR_EXTENDED_OBJECT_PROPS =
    new Guid("4D545058-4FCE-4578-95C8-8698A9BC0F49");

       /// <summary>
       /// This event Guid is not the fmtid of WPD_PROPERTY_MTP_EXT_EVENT_PARAMS, which uses its own
       /// 4D545058-EF88-… value. Code that matches an incoming event against this Guid and then
       /// reads that parameter key must therefore use both values.
       /// </summary>
       public static Guid WPD_EVENT_MTP_VENDOR_EXTENDED_EVENTS =
    new Guid("00000000-5738-4FF2-8445-BE3126691059");

//PKEY_NULL
       public static PortableDeviceApiLib._tagpropertykey  WPD_PROPERTY_NULL =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("00000000-0000-0000-0000-000000000000"),
        pid = 0
    };

// PKEY_COMMAND_CATEGORY
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_COMMON_COMMAND_CATEGORY =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("F0422A9C-5DC8-4440-B5BD-5DF28835658A"),
        pid = 1001
    };

// PKEY_COMMAND_ID
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_COMMON_COMMAND_ID =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("F0422A9C-5DC8-4440-B5BD-5DF28835658A"),
        pid = 1002
    };

// PKEY_HRESULT
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_COMMON_HRESULT =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("F0422A9C-5DC8-4440-B5BD-5DF28835658A"),
        pid = 1003
    };

//WPD_COMMAND_MTP_EXT_GET_SUPPORTED_VENDOR_OPCODES
       public static PortableDeviceApiLib._tagpropertykey WPD_COMMAND_MTP_EXT_GET_SUPPORTED_VENDOR_OPCODES =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 11
    };

//WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITHOUT_DATA_PHASE
       public static PortableDeviceApiLib._tagpropertykey WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITHOUT_DATA_PHASE =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 12
    };

// WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITH_DATA_TO_READ
       public static PortableDeviceApiLib._tagpropertykey WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITH_DATA_TO_READ =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 13
    };

//WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITH_DATA_TO_WRITE
       public static PortableDeviceApiLib._tagpropertykey WPD_COMMAND_MTP_EXT_EXECUTE_COMMAND_WITH_DATA_TO_WRITE =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 14
    };

//WPD_COMMAND_MTP_EXT_READ_DATA
       public static PortableDeviceApiLib._tagpropertykey WPD_COMMAND_MTP_EXT_READ_DATA =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 15
    };

//WPD_COMMAND_MTP_EXT_WRITE_DATA
       public static PortableDeviceApiLib._tagpropertykey WPD_COMMAND_MTP_EXT_WRITE_DATA =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 16
    };

//WPD_COMMAND_MTP_EXT_END_DATA_TRANSFER
       public static PortableDeviceApiLib._tagpropertykey WPD_COMMAND_MTP_EXT_END_DATA_TRANSFER =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 17
    };

//WPD_COMMAND_MTP_EXT_GET_VENDOR_EXTENSION_DESCRIPTION
       public static PortableDeviceApiLib._tagpropertykey WPD_COMMAND_MTP_EXT_GET_VENDOR_EXTENSION_DESCRIPTION =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 18
    };

//WPD_PROPERTY_MTP_EXT_OPERATION_CODE
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_OPERATION_CODE =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1001
    };

//WPD_PROPERTY_MTP_EXT_OPERATION_PARAMS
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_OPERATION_PARAMS =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1002
    };

//WPD_PROPERTY_MTP_EXT_RESPONSE_CODE
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_RESPONSE_CODE =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1003
    };

//WPD_PROPERTY_MTP_EXT_RESPONSE_PARAMS
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_RESPONSE_PARAMS =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1004
    };

//WPD_PROPERTY_MTP_EXT_VENDOR_OPERATION_CODES
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_VENDOR_OPERATION_CODES =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1005
    };

//WPD_PROPERTY_MTP_EXT_TRANSFER_CONTEXT
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_TRANSFER_CONTEXT =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1006
    };

//WPD_PROPERTY_MTP_EXT_TRANSFER_TOTAL_DATA_SIZE
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_TRANSFER_TOTAL_DATA_SIZE =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1007
    };

//WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_TO_READ
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_TO_READ =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1008
    };

//WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_READ
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_READ =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1009
    };


//WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_TO_WRITE
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_TO_WRITE =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1010
    };

//WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_WRITTEN
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_TRANSFER_NUM_BYTES_WRITTEN =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1011
    };

//WPD_PROPERTY_MTP_EXT_TRANSFER_DATA
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_TRANSFER_DATA =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1012
    };

//WPD_PROPERTY_MTP_EXT_OPTIMAL_TRANSFER_BUFFER_SIZE
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_OPTIMAL_TRANSFER_BUFFER_SIZE =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1013
    };

//WPD_PROPERTY_MTP_EXT_VENDOR_EXTENSION_DESCRIPTION
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_VENDOR_EXTENSION_DESCRIPTION =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-1A2E-4106-A357-771E0819FC56"),
        pid = 1014
    };

//WPD_PROPERTY_MTP_EXT_EVENT_PARAMS
       public static PortableDeviceApiLib._tagpropertykey WPD_PROPERTY_MTP_EXT_EVENT_PARAMS =
    new PortableDeviceApiLib._tagpropertykey()
    {
        fmtid = new Guid("4D545058-EF88-4E4D-95C3-4F327F728A96"),
        pid = 1011
    };


//client

 //WPD_CLIENT_NAME
       public static PortableDeviceApiLib._tagpropertykey WPD_CLIENT_NAME= new PortableDeviceApiLib._tagpropertykey()
        {
        fmtid = new Guid(0x204D9F0C, 0x2292, 0x4080, 0x9F,
                          0x42, 0x40, 0x66, 0x4E, 0x70, 0xF8, 0x59),
                    pid = 2
        };
//WPD_CLIENT_MAJOR_VERSION
       public static PortableDeviceApiLib._tagpropertykey WPD_CLIENT_MAJOR_VERSION = new PortableDeviceApiLib._tagpropertykey()
        {
           fmtid = new Guid(0x204D9F0C, 0x2292, 0x4080, 0x9F,
                          0x42, 0x40, 0x66, 0x4E, 0x70, 0xF8, 0x59),
           pid = 3
        };

 //WPD_CLIENT_MINOR_VERSION
       public static PortableDeviceApiLib._tagpropertykey WPD_CLIENT_MINOR_VERSION = new PortableDeviceApiLib._tagpropertykey()
    { 
      fmtid  = new Guid(0x204D9F0C, 0x2292, 0x4080, 
                        0x9F, 0x42, 0x40, 0x66, 0x4E, 
                        0x70, 0xF8, 0x59),
       pid = 4
    };

 //WPD_CLIENT_REVISION
       public static PortableDeviceApiLib._tagpropertykey WPD_CLIENT_REVISION = new PortableDeviceApiLib._tagpropertykey()
    { 
      fmtid =  new Guid(0x204D9F0C, 0x2292, 0x4080, 
                        0x9F, 0x42, 0x40, 0x66, 0x4E, 
                        0x70, 0xF8, 0x59),
      pid = 5
    };

// device firmware version
//WPD_DEVICE_FIRMWARE_VERSION
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_FIRMWARE_VERSION = new PortableDeviceApiLib._tagpropertykey()
    { 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
        pid=3
    };

 //WPD_DEVICE_POWER_LEVEL
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_POWER_LEVEL = new PortableDeviceApiLib._tagpropertykey()
{ 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=4
    };

//WPD_DEVICE_POWER_SOURCE
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_POWER_SOURCE = new PortableDeviceApiLib._tagpropertykey()
    { 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=5
    };

//WPD_DEVICE_PROTOCOL
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_PROTOCOL = new PortableDeviceApiLib._tagpropertykey()
    { 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=6
    };

//WPD_DEVICE_MANUFACTURER
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_MANUFACTURER = new PortableDeviceApiLib._tagpropertykey()
    { 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=7
    };


//WPD_DEVICE_MODEL
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_MODEL = new PortableDeviceApiLib._tagpropertykey()
    { 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=8
    };

//WPD_DEVICE_SERIAL_NUMBER
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_SERIAL_NUMBER =new PortableDeviceApiLib._tagpropertykey()
    { 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=9
    };

//WPD_DEVICE_SUPPORTS_NON_CONSUMABLE
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_SUPPORTS_NON_CONSUMABLE = new PortableDeviceApiLib._tagpropertykey()
    {
          fmtid = new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=10
    };

//WPD_DEVICE_DATETIME
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_DATETIME = new PortableDeviceApiLib._tagpropertykey()
    { 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=11
    };

//WPD_DEVICE_FRIENDLY_NAME
       public static PortableDeviceApiLib._tagpropertykey WPD_DEVICE_FRIENDLY_NAME = new PortableDeviceApiLib._tagpropertykey()
    { 
        fmtid =      new Guid(0x26D4979A, 0xE643, 0x4626, 0x9E,
                              0x2B, 0x73, 0x6D, 0xC0, 0xC9, 0x2F, 0xDC),
    pid=12
    };

    }

}
