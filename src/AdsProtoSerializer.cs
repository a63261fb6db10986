/*
 * Serializes and deserializes five ad-related types in protocol buffer wire format through
 * protobuf-net's ProtoWriter and ProtoReader, with each field's number and wire type written out
 * by hand. GetKeyImpl maps a type to an integer key, and Serialize and Deserialize pass that key
 * to a per-type static Write or Read overload. Writers emit fields in ascending field-number order
 * and skip null strings, zero numbers and the default enum value. Readers loop over field headers,
 * create the object lazily, skip fields with no case, and append repeated nested messages to any
 * list already present. No state is kept between calls besides the fixed type table.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
using System.Reflection.Emit;
using ProtoBuf;
using ProtoBuf.Serializers;
using ProtoModels;
/// <summary>
/// Any new model type needs an entry in knownTypes plus matching cases in Serialize and Deserialize
/// at the same index, because the key is just that position.
/// </summary>
public sealed class AdsProtoSerializer : TypeModel {
    /// <summary>
    /// There is nothing to initialize, since the type table below is static and shared by all
    /// instances. A type's position in knownTypes is its key: AdConfigModel is 0 and ActionLinkType
    /// is 4, and these positions must match the switch cases in Serialize and Deserialize.
    /// </summary>
    public AdsProtoSerializer() {             
    }    static readonly Type[] knownTypes = new Type[] {
        typeof(AdConfigModel),
        typeof(InAppAdsModel),
        typeof(AdLogModel),
        typeof(InAppAdsLogModel),
        typeof(ActionLinkType),
    };
    /// <summary>
    /// Writes the nine members of one ad entry, each guarded so that a null string or a zero value
    /// produces no bytes. A reader then leaves that member at its constructor value, so an explicit
    /// 0 and an absent field look the same on the wire.
    /// </summary>
    static void Write(AdConfigModel obj, ProtoWriter dest) {
        // Only the exact type is accepted. A subclass instance throws rather than being written
        // without its extra members.
        if(obj.GetType() != typeof(AdConfigModel))
            TypeModel.ThrowUnexpectedSubtype(typeof(AdConfigModel), obj.GetType());
        { string val = obj.actionLink;
            if(val != null) {
                // Field 1 is length-delimited: the tag byte is (1 << 3) | 2 = 0x0A, followed by
                // the byte length and the UTF-8 bytes.
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoWriter.WriteString(val, dest);
            }
        } {
            ActionLinkType val = obj.linkType;
            // The default enum value is omitted, so on read the member keeps whatever
            // AdConfigModel's constructor set.
            if(val != default(ActionLinkType)) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
                switch(val) {
                    case ActionLinkType.InAppLink : 
                        ProtoWriter.WriteInt32((int)ActionLinkType.InAppLink, dest);
                        break;
                    case ActionLinkType.StoreLink : 
                        ProtoWriter.WriteInt32((int)ActionLinkType.StoreLink, dest);
                        break;
                    // Any value outside the two named members, such as an integer cast to the
                    // enum, throws instead of writing an arbitrary number.
                    default:
                        ProtoWriter.ThrowEnumException(dest, val);
                        break;
                }
            }
        } { string val = obj.iconImage;
            if(val != null) {
                ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
                ProtoWriter.WriteString(val, dest);
            }
        } { string val = obj.badgeImage;
            if(val != null) {
                ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
                ProtoWriter.WriteString(val, dest);
            }
        } { float val = obj.weight;
            // This is a float comparison: -0.0 equals 0 and is dropped, while NaN is not equal to
            // 0 and is written as four fixed bytes after tag 0x2D, which is (5 << 3) | 5.
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed32, dest);
                ProtoWriter.WriteSingle(val, dest);
            }
        } { float val = obj.minWeight;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Fixed32, dest);
                ProtoWriter.WriteSingle(val, dest);
            }
        } { int val = obj.impressionsToMinWeight;
            // Negative counts are still written, taking ten bytes because protobuf sign-extends an
            // int32 varint to 64 bits.
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        } { int val = obj.clicksToMinWeight;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        } { int val = obj.groupIndex;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        }
    }
    /// <summary>
    /// Reads fields until ReadFieldHeader returns 0 at the end of the message or sub-item. The
    /// object is created on the first field seen, or at the end if there were none, and each new
    /// instance is registered with NoteObject before its members are set. Passing a non-null obj
    /// merges the incoming fields into it instead of creating a new one.
    /// </summary>
    static AdConfigModel Read(AdConfigModel obj, ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch(num) {
                case 1:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        string val;
                        val = source.ReadString();
                        // A null result leaves the existing member untouched instead of clearing
                        // it.
                        if(val != null) {
                            obj.actionLink = val;
                        }
                    }
                    continue;
                
                case 2:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        ActionLinkType val = default(ActionLinkType);
                        // Raw 0 maps to InAppLink and 1 to StoreLink, so a raw 1 yields StoreLink.
                        // Any other number goes to ThrowEnumException.
                        int rawValue = source.ReadInt32();
                        switch(rawValue) {
                            case 0 : 
                                val = ActionLinkType.InAppLink;
                                break;
                            case 1 : 
                                val = ActionLinkType.StoreLink;
                                break;
                            default:
                                source.ThrowEnumException(typeof(ActionLinkType), rawValue);
                                break;
                        }
                        obj.linkType = val;
                    }
                    continue;
                
                case 3:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        string val;
                        val = source.ReadString();
                        if(val != null) {
                            obj.iconImage = val;
                        }
                    }
                    continue;
                
                case 4:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        string val;
                        val = source.ReadString();
                        if(val != null) {
                            obj.badgeImage = val;
                        }
                    }
                    continue;
                
                case 5:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    // If the field appears more than once, each occurrence overwrites the member,
                    // so the last one wins.
                    obj.weight = source.ReadSingle();
                    continue;
                
                case 6:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    obj.minWeight = source.ReadSingle();
                    continue;
                
                case 7:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    obj.impressionsToMinWeight = source.ReadInt32();
                    continue;
                
                case 8:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    obj.clicksToMinWeight = source.ReadInt32();
                    continue;
                
                case 9:
                    if(obj == null) {
                        obj = new AdConfigModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    obj.groupIndex = source.ReadInt32();
                    continue;
                
            }
            // Field numbers with no case above are consumed by SkipField according to their wire
            // type, so the loop stays aligned on the next header. The object is still created
            // first, so even a message of only such fields yields an instance.
            if(obj == null) {
                obj = new AdConfigModel();
                ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        // An empty message still yields a new, noted object rather than null.
        if(obj == null) {
            obj = new AdConfigModel();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Writes the ad list as repeated field 1, one length-prefixed sub-message per element, then
    /// the poll interval, server address and campaign name.
    /// </summary>
    static void Write(InAppAdsModel obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(InAppAdsModel))
            TypeModel.ThrowUnexpectedSubtype(typeof(InAppAdsModel), obj.GetType());
        { List<AdConfigModel> val = obj.adConfig;
            if(val != null) {
                // A null list and an empty list both write nothing, so both read back as whatever
                // list the constructor provides.
                foreach (AdConfigModel seqValue in val) {
                    ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                    // StartSubItem reserves the length prefix and EndSubItem fills it in. The
                    // token pairs the two calls, so the nested Write must finish before
                    // EndSubItem.
                    SubItemToken __seqToken = ProtoWriter.StartSubItem(seqValue, dest);
                    AdsProtoSerializer.Write(seqValue, dest);
                    ProtoWriter.EndSubItem(__seqToken, dest);
                }
            }
        } { long val = obj.secondsTillPoll;
            // Int64 varint: for example, 300 is written as tag 0x10 then bytes 0xAC 0x02.
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
                ProtoWriter.WriteInt64(val, dest);
            }
        } { string val = obj.serverURL;
            if(val != null) {
                ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
                ProtoWriter.WriteString(val, dest);
            }
        } { string val = obj.campaignName;
            if(val != null) {
                ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
                ProtoWriter.WriteString(val, dest);
            }
        }
    }
    /// <summary>
    /// Follows the same lazy-create, merge and skip pattern as the AdConfigModel reader.
    /// </summary>
    static InAppAdsModel Read(InAppAdsModel obj, ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch(num) {
                case 1:
                    if(obj == null) {
                        obj = new InAppAdsModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        // Items are appended to the existing list, so reading into a populated
                        // object adds to it rather than replacing it. Entries of field 1 that are
                        // not consecutive reach this case again and append to the same list.
                        List<AdConfigModel> list = obj.adConfig;
                        List<AdConfigModel> existingList = list;
                        if(list == null) {
                            list = new List<AdConfigModel>();
                        }
                        // Keeps this field number so that the loop below consumes consecutive
                        // entries of the same repeated field without returning to the outer
                        // switch.
                        int fieldNum = source.FieldNumber;
                        do {
                            SubItemToken __token = ProtoReader.StartSubItem(source);
                            // Each element is read into a fresh AdConfigModel, because passing
                            // null makes that reader create one.
                            AdConfigModel item = AdsProtoSerializer.Read((AdConfigModel)null, source);
                            ProtoReader.EndSubItem(__token, source);
                            list.Add(item);
                        } while (source.TryReadFieldHeader(fieldNum));
                        
                        // Assigns only when a new list was allocated, leaving a caller-supplied
                        // list instance in place.
                        if(existingList != list)
                             obj.adConfig = list;
                    }
                    continue;
                
                case 2:
                    if(obj == null) {
                        obj = new InAppAdsModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    // The interval is read as a full int64, matching WriteInt64 on the writer
                    // side.
                    obj.secondsTillPoll = source.ReadInt64();
                    continue;
                
                case 3:
                    if(obj == null) {
                        obj = new InAppAdsModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        string val;
                        val = source.ReadString();
                        if(val != null) {
                            obj.serverURL = val;
                        }
                    }
                    continue;
                
                case 4:
                    if(obj == null) {
                        obj = new InAppAdsModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        string val;
                        val = source.ReadString();
                        if(val != null) {
                            obj.campaignName = val;
                        }
                    }
                    continue;
                
            }
            if(obj == null) {
                obj = new InAppAdsModel();
                ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if(obj == null) {
            obj = new InAppAdsModel();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Writes per-ad counters: the link string and the shown and clicked counts, each omitted when
    /// null or zero.
    /// </summary>
    static void Write(AdLogModel obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(AdLogModel))
            TypeModel.ThrowUnexpectedSubtype(typeof(AdLogModel), obj.GetType());
        { string val = obj.adLink;
            if(val != null) {
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoWriter.WriteString(val, dest);
            }
        } { int val = obj.timesShown;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        } { int val = obj.timesClicked;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        }
    }
    /// <summary>
    /// Mirrors the writer with the same pattern: a message holding only field 2 = 5 gives an object
    /// with timesShown 5 and the other members at their constructor values.
    /// </summary>
    static AdLogModel Read(AdLogModel obj, ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch(num) {
                case 1:
                    if(obj == null) {
                        obj = new AdLogModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        string val;
                        val = source.ReadString();
                        if(val != null) {
                            obj.adLink = val;
                        }
                    }
                    continue;
                
                case 2:
                    if(obj == null) {
                        obj = new AdLogModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    obj.timesShown = source.ReadInt32();
                    continue;
                
                case 3:
                    if(obj == null) {
                        obj = new AdLogModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    obj.timesClicked = source.ReadInt32();
                    continue;
                
            }
            if(obj == null) {
                obj = new AdLogModel();
                ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if(obj == null) {
            obj = new AdLogModel();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Uses the same repeated sub-message layout as InAppAdsModel, with the entry list in field 1
    /// and the timestamp as an int64 varint in field 2.
    /// </summary>
    static void Write(InAppAdsLogModel obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(InAppAdsLogModel))
            TypeModel.ThrowUnexpectedSubtype(typeof(InAppAdsLogModel), obj.GetType());
        { List<AdLogModel> val = obj.adLog;
            if(val != null) {
                foreach (AdLogModel seqValue in val) {
                    ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                    SubItemToken __seqToken = ProtoWriter.StartSubItem(seqValue, dest);
                    AdsProtoSerializer.Write(seqValue, dest);
                    ProtoWriter.EndSubItem(__seqToken, dest);
                }
            }
        } { long val = obj.lastSuccessfulPollUnixTimestamp;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
                ProtoWriter.WriteInt64(val, dest);
            }
        }
    }
    static InAppAdsLogModel Read(InAppAdsLogModel obj, ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch(num) {
                case 1:
                    if(obj == null) {
                        obj = new InAppAdsLogModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    {
                        // As with adConfig, entries are appended to any existing list, and the
                        // list is assigned back only if it was newly created.
                        List<AdLogModel> list = obj.adLog;
                        List<AdLogModel> existingList = list;
                        if(list == null) {
                            list = new List<AdLogModel>();
                        }
                        int fieldNum = source.FieldNumber;
                        do {
                            SubItemToken __token = ProtoReader.StartSubItem(source);
                            AdLogModel item = AdsProtoSerializer.Read((AdLogModel)null, source);
                            ProtoReader.EndSubItem(__token, source);
                            list.Add(item);
                        } while (source.TryReadFieldHeader(fieldNum));
                        
                        if(existingList != list)
                             obj.adLog = list;
                    }
                    continue;
                
                case 2:
                    if(obj == null) {
                        obj = new InAppAdsLogModel();
                        ProtoReader.NoteObject(obj, source);
                    }
                    obj.lastSuccessfulPollUnixTimestamp = source.ReadInt64();
                    continue;
                
            }
            if(obj == null) {
                obj = new InAppAdsLogModel();
                ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if(obj == null) {
            obj = new InAppAdsLogModel();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Writes the enum on its own as field 1. Unlike the member form inside AdConfigModel, it
    /// always writes the header, even for the default value.
    /// </summary>
    static void Write(ActionLinkType obj, ProtoWriter dest) {
        ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch(obj) {
            case ActionLinkType.InAppLink : 
                ProtoWriter.WriteInt32((int)ActionLinkType.InAppLink, dest);
                break;
            case ActionLinkType.StoreLink : 
                ProtoWriter.WriteInt32((int)ActionLinkType.StoreLink, dest);
                break;
            default:
                ProtoWriter.ThrowEnumException(dest, obj);
                break;
        }
    }
    /// <summary>
    /// The obj argument is not used: the result depends only on the raw integer read, with 0 giving
    /// InAppLink and 1 giving StoreLink.
    /// </summary>
    static ActionLinkType Read(ActionLinkType obj, ProtoReader source) {
        int rawValue = source.ReadInt32();
        switch(rawValue) {
            case 0 : 
                return ActionLinkType.InAppLink;
            case 1 : 
                return ActionLinkType.StoreLink;
        }
        source.ThrowEnumException(typeof(ActionLinkType), rawValue);
        return default(ActionLinkType);
    }
    /// <summary>
    /// Returns the index in knownTypes, or -1 for a type not listed. The key returned here is the
    /// one Serialize and Deserialize switch on.
    /// </summary>
    protected override int GetKeyImpl(Type type) {
        return Array.IndexOf(knownTypes, type);
    }
    /// <summary>
    /// Casts value to the type at that key. Keys outside 0 to 4 write nothing.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoWriter dest) {
        switch (key) {
            case 0:
                Write((AdConfigModel) value, dest);
                break;
            case 1:
                Write((InAppAdsModel) value, dest);
                break;
            case 2:
                Write((AdLogModel) value, dest);
                break;
            case 3:
                Write((InAppAdsLogModel) value, dest);
                break;
            case 4:
                Write((ActionLinkType) value, dest);
                break;
        }
    }
    /// <summary>
    /// Returns the object built by the matching Read. For the four message types, a non-null value
    /// is filled in rather than replaced. Unknown keys return null.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoReader source) {
        switch (key) {
            case 0:
                return Read((AdConfigModel) value, source);
            case 1:
                return Read((InAppAdsModel) value, source);
            case 2:
                return Read((AdLogModel) value, source);
            case 3:
                return Read((InAppAdsLogModel) value, source);
            case 4:
                // A null object cannot be unboxed to the enum, so a null value is replaced by the
                // default before calling Read, which does not use it anyway.
                return value == null ? Read(default(ActionLinkType), source) : Read((ActionLinkType)value, source);
        }
        return null;
    }
}
