// Record layouts the Database tab reads and writes (byte offsets; 32-bit; slot 0 the vtable;
// str = 24-byte std::string, f = float, other fields 32-bit ints or enums). The stores' tables
// (db/schema.sql and Module1's columns) use the same offsets.
//   CPlayer (92): ID 4, Name str 8, Password str 32, Email str 56, AccessLevel 80
//   CCharacterObj (384): ID 36, Level 40, Race 44, Class 48, PlayerID 52, Gender 56, GuildID 60,
//       BagBackpack 64, Bag2 68, Bag3 72, Bag4 76, Bag5 80, Name str 84, MapId 108, X f 112,
//       Y f 116, Z f 120, RotateX f 124, RotateY f 128, RotateZ f 132, ScaleFactor f 136
//   CMobSpawnObj (312): ID 4, Level 8, TemplateID 12, Name str 16, MapId 40, X f 44, Y f 48,
//       Z f 52, RotateX f 56, RotateY f 60, RotateZ f 64, ScaleFactor f 68
//   CMobTemplate (192): ID 4, Name str 8, Class 32, MobType 36, LevelMin 40, LevelMax 44,
//       MovementSpeed f 48, MovementRadius f 52, LootTableID 56, ScaleFactor f 60,
//       ModelName str 64, Skin 88, SkinTexture1 str 92, SkinTexture2 str 116,
//       SkinTexture3 str 140, HealthMax 164, AffilName str 168
//   CItem (44): ID 4, TemplateID 8, Durability 12, Enchant 16
//   CItemTemplate (112): ID 4, Name str 8, Icon str 32, ModelName str 56, ItemLevel 80,
//       RequiredLevel 84, Type 88, Quality 92, Slot 96, DurabilityMax 100, StackAmount 104,
//       ContainerSlots 108
//   CLootTable (112): ID 4, Name str 8, Item1ID 32, Item1Chance f 36, Item2ID 40,
//       Item2Chance f 44, Item3ID 48, Item3Chance f 52, Item4ID 56, Item4Chance f 60, Item5ID 64,
//       Item5Chance f 68, LootTable1ID 72, LootTable1Chance f 76, LootTable2ID 80,
//       LootTable2Chance f 84, LootTable3ID 88, LootTable3Chance f 92, LootTable4ID 96,
//       LootTable4Chance f 100, LootTable5ID 104, LootTable5Chance f 108
//   CPassiveTemplate (64): ID 4, Name str 8, PassiveType 32, ScaleFactor f 36, ModelName str 40
//   CPassiveSpawnObj (136): ID 4, TemplateID 8, Name str 12, MapId 36, X f 40, Y f 44, Z f 48,
//       RotateX f 52, RotateY f 56, RotateZ f 60, ScaleFactor f 64
//   CSpell (88): ID 4, Name str 8, SpellType 32, CastTime f 60
//   CQuest (124): ID 4, Name str 8, ReqLevel 32, Objective1Type 36, RewardXP 40, RewardItem1 44,
//       RewardItem2 48
//   CGuild (32): ID 4, Name str 8
//   CAchievement (32): ID 4, Name str 8
//   CInventoryItem (44): ID 4, BagID 32, Slot 36, ItemID 40
//   CMap (56): ID 4, Name str 8, TextName str 32
namespace mmosdk_editor
{
    using System;
    using System.Windows.Forms;

    public partial class MainForm
    {
        /// <summary>
        /// Rebuilds the Players branch of the tree from the store. Old child nodes and props are
        /// dropped, and each record, in store order, gets a fresh CPlayerProp and a node keyed by
        /// its ID, labelled "ID Name", showing the green light and carrying the prop in Tag.
        /// </summary>
        public unsafe void InitDatabaseDataNodePlayers()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["Players"];
            // Clearing both the nodes and the props first lets this run again after any store
            // change without leaving stale entries.
            storeNode.Nodes.Clear();
            PlayersProps.Clear();
            // 136 is Players' game offset, the second field of its StoreTables line. Any other
            // number here would read a different store's pointer.
            void* store = *(void**)((Byte*)Module1.GetGame() + 136);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CPlayerProp prop = new CPlayerProp();
                InitPropClassFromObject_Players(prop, (CPlayer*)Module1.Store_GetAt(store, i));
                // Indexing by ID means a repeated ID keeps only its last prop in PlayersProps,
                // though every record still gets a node.
                PlayersProps[prop.ID] = prop;
                // Tag links the node to its prop; the green light is the saved state that
                // SaveCurrentDatabasePropertyGridObject restores after a write.
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Copies a CPlayer record into its prop at fixed byte offsets. Strings are decoded by
        /// GetString, and the access level is cast from its int without a range check, so an
        /// undeclared value stays a bare number.
        /// </summary>
        public unsafe void InitPropClassFromObject_Players(CPlayerProp prop, CPlayer* player)
        {
            prop.ID = *(Int32*)((Byte*)player + 4);
            prop.Name = Module1.GetString((std.@string*)((Byte*)player + 8));
            prop.Password = Module1.GetString((std.@string*)((Byte*)player + 32));
            prop.Email = Module1.GetString((std.@string*)((Byte*)player + 56));
            prop.AccessLevel = (EAccessLevelM)(*(Int32*)((Byte*)player + 80));
        }

        /// <summary>
        /// Writes the prop back at the same offsets InitPropClassFromObject_Players reads.
        /// SetString copies each text into the record's own string. ID is written too, so it must
        /// still be the ID the record was found by.
        /// </summary>
        public unsafe void SavePropClassToObject_Players(CPlayer* player, CPlayerProp prop)
        {
            *(Int32*)((Byte*)player + 4) = prop.ID;
            Module1.SetString((std.@string*)((Byte*)player + 8), prop.Name);
            Module1.SetString((std.@string*)((Byte*)player + 32), prop.Password);
            Module1.SetString((std.@string*)((Byte*)player + 56), prop.Email);
            *(Int32*)((Byte*)player + 80) = (Int32)prop.AccessLevel;
        }

        /// <summary>
        /// The same rebuild as Players, for the Characters store at game offset 140 with 384-byte
        /// records.
        /// </summary>
        public unsafe void InitDatabaseDataNodeCharacters()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["Characters"];
            storeNode.Nodes.Clear();
            CharactersProps.Clear();
            // 140 matches the Characters line of StoreTables.
            void* store = *(void**)((Byte*)Module1.GetGame() + 140);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CCharacterProp prop = new CCharacterProp();
                InitPropClassFromObject_Characters(prop, (CCharacterObj*)Module1.Store_GetAt(store, i));
                CharactersProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        public unsafe void InitPropClassFromObject_Characters(CCharacterProp prop, CCharacterObj* character)
        {
            // Characters keep ID at byte 36, not 4 as most records do, matching ID:9 in their
            // StoreTables line (9 × 4).
            prop.ID = *(Int32*)((Byte*)character + 36);
            prop.Level = *(Int32*)((Byte*)character + 40);
            prop.Race = (ERaceTypeM)(*(Int32*)((Byte*)character + 44));
            // Class is cast to EClassType and then to EClassTypeM; the save writes it back as a
            // plain int.
            prop.Class = (EClassTypeM)(EClassType)(*(Int32*)((Byte*)character + 48));
            prop.PlayerID = *(Int32*)((Byte*)character + 52);
            prop.Gender = (EGenderTypeM)(*(Int32*)((Byte*)character + 56));
            prop.GuildID = *(Int32*)((Byte*)character + 60);
            prop.BagBackpack = *(Int32*)((Byte*)character + 64);
            prop.Bag2 = *(Int32*)((Byte*)character + 68);
            prop.Bag3 = *(Int32*)((Byte*)character + 72);
            prop.Bag4 = *(Int32*)((Byte*)character + 76);
            prop.Bag5 = *(Int32*)((Byte*)character + 80);
            // Name comes after the five bag IDs, at 84, and the position and rotation floats
            // follow from 112 to 136.
            prop.Name = Module1.GetString((std.@string*)((Byte*)character + 84));
            prop.MapId = *(Int32*)((Byte*)character + 108);
            prop.X = *(Single*)((Byte*)character + 112);
            prop.Y = *(Single*)((Byte*)character + 116);
            prop.Z = *(Single*)((Byte*)character + 120);
            prop.RotateX = *(Single*)((Byte*)character + 124);
            prop.RotateY = *(Single*)((Byte*)character + 128);
            prop.RotateZ = *(Single*)((Byte*)character + 132);
            prop.ScaleFactor = *(Single*)((Byte*)character + 136);
        }

        /// <summary>
        /// The reverse of InitPropClassFromObject_Characters, field for field at the same offsets,
        /// with the enums Race, Class and Gender stored as ints.
        /// </summary>
        public unsafe void SavePropClassToObject_Characters(CCharacterObj* character, CCharacterProp prop)
        {
            *(Int32*)((Byte*)character + 36) = prop.ID;
            *(Int32*)((Byte*)character + 40) = prop.Level;
            *(Int32*)((Byte*)character + 44) = (Int32)prop.Race;
            *(Int32*)((Byte*)character + 48) = (Int32)prop.Class;
            *(Int32*)((Byte*)character + 52) = prop.PlayerID;
            *(Int32*)((Byte*)character + 56) = (Int32)prop.Gender;
            *(Int32*)((Byte*)character + 60) = prop.GuildID;
            *(Int32*)((Byte*)character + 64) = prop.BagBackpack;
            *(Int32*)((Byte*)character + 68) = prop.Bag2;
            *(Int32*)((Byte*)character + 72) = prop.Bag3;
            *(Int32*)((Byte*)character + 76) = prop.Bag4;
            *(Int32*)((Byte*)character + 80) = prop.Bag5;
            // Name is the only string; every other field is a 4-byte copy.
            Module1.SetString((std.@string*)((Byte*)character + 84), prop.Name);
            *(Int32*)((Byte*)character + 108) = prop.MapId;
            *(Single*)((Byte*)character + 112) = prop.X;
            *(Single*)((Byte*)character + 116) = prop.Y;
            *(Single*)((Byte*)character + 120) = prop.Z;
            *(Single*)((Byte*)character + 124) = prop.RotateX;
            *(Single*)((Byte*)character + 128) = prop.RotateY;
            *(Single*)((Byte*)character + 132) = prop.RotateZ;
            *(Single*)((Byte*)character + 136) = prop.ScaleFactor;
        }

        /// <summary>
        /// Rebuilds the MobSpawns branch from the store at game offset 156, with 312-byte records.
        /// </summary>
        public unsafe void InitDatabaseDataNodeMobSpawns()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["MobSpawns"];
            storeNode.Nodes.Clear();
            MobSpawnsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 156);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CMobSpawnProp prop = new CMobSpawnProp();
                InitPropClassFromObject_MobSpawns(prop, (CMobSpawnObj*)Module1.Store_GetAt(store, i));
                MobSpawnsProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// ID, Level and TemplateID are read through Module1 accessors and the remaining fields at
        /// the listed byte offsets, which start at 16 after those three.
        /// </summary>
        public unsafe void InitPropClassFromObject_MobSpawns(CMobSpawnProp prop, CMobSpawnObj* mobSpawn)
        {
            prop.ID = Module1.GetID(mobSpawn);
            prop.Level = Module1.GetLevel(mobSpawn);
            prop.TemplateID = Module1.GetTemplateID(mobSpawn);
            // Name at 16 is the only string. The position, rotation and scale floats run from 44
            // to 68 in steps of 4.
            prop.Name = Module1.GetString((std.@string*)((Byte*)mobSpawn + 16));
            prop.MapId = *(Int32*)((Byte*)mobSpawn + 40);
            prop.X = *(Single*)((Byte*)mobSpawn + 44);
            prop.Y = *(Single*)((Byte*)mobSpawn + 48);
            prop.Z = *(Single*)((Byte*)mobSpawn + 52);
            prop.RotateX = *(Single*)((Byte*)mobSpawn + 56);
            prop.RotateY = *(Single*)((Byte*)mobSpawn + 60);
            prop.RotateZ = *(Single*)((Byte*)mobSpawn + 64);
            prop.ScaleFactor = *(Single*)((Byte*)mobSpawn + 68);
        }

        /// <summary>
        /// Writes the spawn back through the matching Set accessors and offsets, in the same field
        /// order as the read.
        /// </summary>
        public unsafe void SavePropClassToObject_MobSpawns(CMobSpawnObj* mobSpawn, CMobSpawnProp prop)
        {
            Module1.SetID(mobSpawn, prop.ID);
            Module1.SetLevel(mobSpawn, prop.Level);
            Module1.SetTemplateID(mobSpawn, prop.TemplateID);
            Module1.SetString((std.@string*)((Byte*)mobSpawn + 16), prop.Name);
            *(Int32*)((Byte*)mobSpawn + 40) = prop.MapId;
            *(Single*)((Byte*)mobSpawn + 44) = prop.X;
            *(Single*)((Byte*)mobSpawn + 48) = prop.Y;
            *(Single*)((Byte*)mobSpawn + 52) = prop.Z;
            *(Single*)((Byte*)mobSpawn + 56) = prop.RotateX;
            *(Single*)((Byte*)mobSpawn + 60) = prop.RotateY;
            *(Single*)((Byte*)mobSpawn + 64) = prop.RotateZ;
            *(Single*)((Byte*)mobSpawn + 68) = prop.ScaleFactor;
        }

        /// <summary>
        /// Rebuilds the MobTemplates branch from the store at game offset 160, with 192-byte
        /// records.
        /// </summary>
        public unsafe void InitDatabaseDataNodeMobTemplates()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["MobTemplates"];
            storeNode.Nodes.Clear();
            MobTemplatesProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 160);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CMobTemplateProp prop = new CMobTemplateProp();
                InitPropClassFromObject_MobTemplates(prop, (CMobTemplate*)Module1.Store_GetAt(store, i));
                MobTemplatesProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Numbers come through accessors, and strings through GetString at offsets 8, 64, 92, 116,
        /// 140 and 168. Class and MobType are cast without a range check.
        /// </summary>
        public unsafe void InitPropClassFromObject_MobTemplates(CMobTemplateProp prop, CMobTemplate* mobTemplate)
        {
            prop.ID = Module1.GetID(mobTemplate);
            prop.Name = Module1.GetString((std.@string*)((Byte*)mobTemplate + 8));
            prop.Class = (EClassTypeM)Module1.GetClass(mobTemplate);
            prop.MobType = (EMobTypeM)Module1.GetMobType(mobTemplate);
            prop.LevelMin = Module1.GetLevelMin(mobTemplate);
            prop.LevelMax = Module1.GetLevelMax(mobTemplate);
            prop.MovementSpeed = Module1.GetMovementSpeed(mobTemplate);
            prop.MovementRadius = Module1.GetMovementRadius(mobTemplate);
            prop.LootTableID = Module1.GetLootTableID(mobTemplate);
            prop.ScaleFactor = Module1.GetScaleFactor(mobTemplate);
            prop.ModelName = Module1.GetString((std.@string*)((Byte*)mobTemplate + 64));
            prop.Skin = Module1.GetSkin(mobTemplate);
            prop.SkinTexture1 = Module1.GetString((std.@string*)((Byte*)mobTemplate + 92));
            prop.SkinTexture2 = Module1.GetString((std.@string*)((Byte*)mobTemplate + 116));
            prop.SkinTexture3 = Module1.GetString((std.@string*)((Byte*)mobTemplate + 140));
            prop.HealthMax = Module1.GetHealthMax(mobTemplate);
            prop.AffilName = Module1.GetString((std.@string*)((Byte*)mobTemplate + 168));
        }

        /// <summary>
        /// The six strings are assigned one by one with SetString, each into its own slot. Class
        /// and MobType are cast back to EClassType and EMobType for the setters.
        /// </summary>
        public unsafe void SavePropClassToObject_MobTemplates(CMobTemplate* mobTemplate, CMobTemplateProp prop)
        {
            Module1.SetID(mobTemplate, prop.ID);
            Module1.SetString((std.@string*)((Byte*)mobTemplate + 8), prop.Name);
            Module1.SetClass(mobTemplate, (EClassType)prop.Class);
            Module1.SetMobType(mobTemplate, (EMobType)prop.MobType);
            Module1.SetLevelMin(mobTemplate, prop.LevelMin);
            Module1.SetLevelMax(mobTemplate, prop.LevelMax);
            Module1.SetMovementSpeed(mobTemplate, prop.MovementSpeed);
            Module1.SetMovementRadius(mobTemplate, prop.MovementRadius);
            Module1.SetLootTableID(mobTemplate, prop.LootTableID);
            Module1.SetScaleFactor(mobTemplate, prop.ScaleFactor);
            Module1.SetString((std.@string*)((Byte*)mobTemplate + 64), prop.ModelName);
            Module1.SetSkin(mobTemplate, prop.Skin);
            Module1.SetString((std.@string*)((Byte*)mobTemplate + 92), prop.SkinTexture1);
            Module1.SetString((std.@string*)((Byte*)mobTemplate + 116), prop.SkinTexture2);
            Module1.SetString((std.@string*)((Byte*)mobTemplate + 140), prop.SkinTexture3);
            Module1.SetHealthMax(mobTemplate, prop.HealthMax);
            Module1.SetString((std.@string*)((Byte*)mobTemplate + 168), prop.AffilName);
        }

        /// <summary>
        /// Rebuilds the Items branch from the store at game offset 144.
        /// </summary>
        public unsafe void InitDatabaseDataNodeItems()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["Items"];
            storeNode.Nodes.Clear();
            ItemsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 144);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CItemProp prop = new CItemProp();
                InitPropClassFromObject_Items(prop, (CItem*)Module1.Store_GetAt(store, i));
                ItemsProps[prop.ID] = prop;
                // Item nodes are labelled by ID alone, because the Items table has no Name column.
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID.ToString(), "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Rebuilds the ItemTemplates branch from the store at game offset 148, with 112-byte
        /// records.
        /// </summary>
        public unsafe void InitDatabaseDataNodeItemTemplates()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["ItemTemplates"];
            storeNode.Nodes.Clear();
            ItemTemplatesProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 148);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CItemTemplateProp prop = new CItemTemplateProp();
                InitPropClassFromObject_ItemTemplates(prop, (CItemTemplate*)Module1.Store_GetAt(store, i));
                ItemTemplatesProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Three strings at 8, 32 and 56 are followed by nine ints from 80 to 108. Type, Quality
        /// and Slot become enums by a plain cast.
        /// </summary>
        public unsafe void InitPropClassFromObject_ItemTemplates(CItemTemplateProp prop, CItemTemplate* itemTemplate)
        {
            prop.ID = *(Int32*)((Byte*)itemTemplate + 4);
            prop.Name = Module1.GetString((std.@string*)((Byte*)itemTemplate + 8));
            prop.Icon = Module1.GetString((std.@string*)((Byte*)itemTemplate + 32));
            prop.ModelName = Module1.GetString((std.@string*)((Byte*)itemTemplate + 56));
            prop.ItemLevel = *(Int32*)((Byte*)itemTemplate + 80);
            prop.RequiredLevel = *(Int32*)((Byte*)itemTemplate + 84);
            prop.Type = (EItemTypeM)(*(Int32*)((Byte*)itemTemplate + 88));
            prop.Quality = (EItemQualityM)(*(Int32*)((Byte*)itemTemplate + 92));
            prop.Slot = (EItemSlotM)(*(Int32*)((Byte*)itemTemplate + 96));
            prop.DurabilityMax = *(Int32*)((Byte*)itemTemplate + 100);
            prop.StackAmount = *(Int32*)((Byte*)itemTemplate + 104);
            prop.ContainerSlots = *(Int32*)((Byte*)itemTemplate + 108);
        }

        /// <summary>
        /// The enums are written back as their int values at 88, 92 and 96, where the read cast
        /// them from.
        /// </summary>
        public unsafe void SavePropClassToObject_ItemTemplates(CItemTemplate* itemTemplate, CItemTemplateProp prop)
        {
            *(Int32*)((Byte*)itemTemplate + 4) = prop.ID;
            Module1.SetString((std.@string*)((Byte*)itemTemplate + 8), prop.Name);
            Module1.SetString((std.@string*)((Byte*)itemTemplate + 32), prop.Icon);
            Module1.SetString((std.@string*)((Byte*)itemTemplate + 56), prop.ModelName);
            *(Int32*)((Byte*)itemTemplate + 80) = prop.ItemLevel;
            *(Int32*)((Byte*)itemTemplate + 84) = prop.RequiredLevel;
            *(Int32*)((Byte*)itemTemplate + 88) = (Int32)prop.Type;
            *(Int32*)((Byte*)itemTemplate + 92) = (Int32)prop.Quality;
            *(Int32*)((Byte*)itemTemplate + 96) = (Int32)prop.Slot;
            *(Int32*)((Byte*)itemTemplate + 100) = prop.DurabilityMax;
            *(Int32*)((Byte*)itemTemplate + 104) = prop.StackAmount;
            *(Int32*)((Byte*)itemTemplate + 108) = prop.ContainerSlots;
        }

        /// <summary>
        /// Rebuilds the LootTables branch from the store at game offset 152, with 112-byte records.
        /// </summary>
        public unsafe void InitDatabaseDataNodeLootTables()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["LootTables"];
            storeNode.Nodes.Clear();
            LootTablesProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 152);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CLootTableProp prop = new CLootTableProp();
                InitPropClassFromObject_LootTables(prop, (CLootTable*)Module1.Store_GetAt(store, i));
                LootTablesProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Holds ten ID and chance pairs: five item pairs starting at byte 32 and five nested
        /// loot-table pairs starting at byte 72, each chance a float directly after its ID.
        /// </summary>
        public unsafe void InitPropClassFromObject_LootTables(CLootTableProp prop, CLootTable* lootTable)
        {
            prop.ID = *(Int32*)((Byte*)lootTable + 4);
            prop.Name = Module1.GetString((std.@string*)((Byte*)lootTable + 8));
            prop.Item1ID = Module1.GetItem1ID(lootTable);
            prop.Item1Chance = Module1.GetItem1Chance(lootTable);
            prop.Item2ID = Module1.GetItem2ID(lootTable);
            prop.Item2Chance = Module1.GetItem2Chance(lootTable);
            prop.Item3ID = Module1.GetItem3ID(lootTable);
            prop.Item3Chance = Module1.GetItem3Chance(lootTable);
            prop.Item4ID = Module1.GetItem4ID(lootTable);
            prop.Item4Chance = Module1.GetItem4Chance(lootTable);
            prop.Item5ID = Module1.GetItem5ID(lootTable);
            prop.Item5Chance = Module1.GetItem5Chance(lootTable);
            prop.LootTable1ID = Module1.GetLootTable1ID(lootTable);
            prop.LootTable1Chance = Module1.GetLootTable1Chance(lootTable);
            prop.LootTable2ID = Module1.GetLootTable2ID(lootTable);
            prop.LootTable2Chance = Module1.GetLootTable2Chance(lootTable);
            prop.LootTable3ID = Module1.GetLootTable3ID(lootTable);
            prop.LootTable3Chance = Module1.GetLootTable3Chance(lootTable);
            prop.LootTable4ID = Module1.GetLootTable4ID(lootTable);
            prop.LootTable4Chance = Module1.GetLootTable4Chance(lootTable);
            prop.LootTable5ID = Module1.GetLootTable5ID(lootTable);
            prop.LootTable5Chance = Module1.GetLootTable5Chance(lootTable);
        }

        /// <summary>
        /// Writes the ten pairs back in the same order; only Name goes through SetString.
        /// </summary>
        public unsafe void SavePropClassToObject_LootTables(CLootTable* lootTable, CLootTableProp prop)
        {
            Module1.SetID(lootTable, prop.ID);
            Module1.SetString((std.@string*)((Byte*)lootTable + 8), prop.Name);
            Module1.SetItem1ID(lootTable, prop.Item1ID);
            Module1.SetItem1Chance(lootTable, prop.Item1Chance);
            Module1.SetItem2ID(lootTable, prop.Item2ID);
            Module1.SetItem2Chance(lootTable, prop.Item2Chance);
            Module1.SetItem3ID(lootTable, prop.Item3ID);
            Module1.SetItem3Chance(lootTable, prop.Item3Chance);
            Module1.SetItem4ID(lootTable, prop.Item4ID);
            Module1.SetItem4Chance(lootTable, prop.Item4Chance);
            Module1.SetItem5ID(lootTable, prop.Item5ID);
            Module1.SetItem5Chance(lootTable, prop.Item5Chance);
            Module1.SetLootTable1ID(lootTable, prop.LootTable1ID);
            Module1.SetLootTable1Chance(lootTable, prop.LootTable1Chance);
            Module1.SetLootTable2ID(lootTable, prop.LootTable2ID);
            Module1.SetLootTable2Chance(lootTable, prop.LootTable2Chance);
            Module1.SetLootTable3ID(lootTable, prop.LootTable3ID);
            Module1.SetLootTable3Chance(lootTable, prop.LootTable3Chance);
            Module1.SetLootTable4ID(lootTable, prop.LootTable4ID);
            Module1.SetLootTable4Chance(lootTable, prop.LootTable4Chance);
            Module1.SetLootTable5ID(lootTable, prop.LootTable5ID);
            Module1.SetLootTable5Chance(lootTable, prop.LootTable5Chance);
        }

        /// <summary>
        /// Rebuilds the PassiveTemplates branch from the store at game offset 168, with 64-byte
        /// records.
        /// </summary>
        public unsafe void InitDatabaseDataNodePassiveTemplates()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["PassiveTemplates"];
            storeNode.Nodes.Clear();
            PassiveTemplatesProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 168);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CPassiveTemplateProp prop = new CPassiveTemplateProp();
                InitPropClassFromObject_PassiveTemplates(prop, (CPassiveTemplate*)Module1.Store_GetAt(store, i));
                PassiveTemplatesProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Name at 8 and ModelName at 40 are the strings, while PassiveType and ScaleFactor come
        /// through accessors.
        /// </summary>
        public unsafe void InitPropClassFromObject_PassiveTemplates(CPassiveTemplateProp prop, CPassiveTemplate* passiveTemplate)
        {
            prop.ID = Module1.GetID(passiveTemplate);
            prop.Name = Module1.GetString((std.@string*)((Byte*)passiveTemplate + 8));
            prop.PassiveType = (EPassiveTypeM)Module1.GetPassiveType(passiveTemplate);
            prop.ScaleFactor = Module1.GetScaleFactor(passiveTemplate);
            prop.ModelName = Module1.GetString((std.@string*)((Byte*)passiveTemplate + 40));
        }

        /// <summary>
        /// Mirrors the read, casting PassiveType back to EPassiveType for its setter.
        /// </summary>
        public unsafe void SavePropClassToObject_PassiveTemplates(CPassiveTemplate* passiveTemplate, CPassiveTemplateProp prop)
        {
            Module1.SetID(passiveTemplate, prop.ID);
            Module1.SetString((std.@string*)((Byte*)passiveTemplate + 8), prop.Name);
            Module1.SetPassiveType(passiveTemplate, (EPassiveType)prop.PassiveType);
            Module1.SetScaleFactor(passiveTemplate, prop.ScaleFactor);
            Module1.SetString((std.@string*)((Byte*)passiveTemplate + 40), prop.ModelName);
        }

        /// <summary>
        /// Rebuilds the PassiveSpawns branch from the store at game offset 164, with 136-byte
        /// records.
        /// </summary>
        public unsafe void InitDatabaseDataNodePassiveSpawns()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["PassiveSpawns"];
            storeNode.Nodes.Clear();
            PassiveSpawnsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 164);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CPassiveSpawnProp prop = new CPassiveSpawnProp();
                InitPropClassFromObject_PassiveSpawns(prop, (CPassiveSpawnObj*)Module1.Store_GetAt(store, i));
                PassiveSpawnsProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Shaped like a mob spawn but without Level. Name is therefore at 12, and from MapId on
        /// every field is 4 bytes earlier than in CMobSpawnObj (MapId at 36 rather than 40).
        /// </summary>
        public unsafe void InitPropClassFromObject_PassiveSpawns(CPassiveSpawnProp prop, CPassiveSpawnObj* passiveSpawn)
        {
            prop.ID = Module1.GetID(passiveSpawn);
            prop.TemplateID = Module1.GetTemplateID(passiveSpawn);
            prop.Name = Module1.GetString((std.@string*)((Byte*)passiveSpawn + 12));
            prop.MapId = *(Int32*)((Byte*)passiveSpawn + 36);
            prop.X = *(Single*)((Byte*)passiveSpawn + 40);
            prop.Y = *(Single*)((Byte*)passiveSpawn + 44);
            prop.Z = *(Single*)((Byte*)passiveSpawn + 48);
            prop.RotateX = *(Single*)((Byte*)passiveSpawn + 52);
            prop.RotateY = *(Single*)((Byte*)passiveSpawn + 56);
            prop.RotateZ = *(Single*)((Byte*)passiveSpawn + 60);
            prop.ScaleFactor = *(Single*)((Byte*)passiveSpawn + 64);
        }

        /// <summary>
        /// Writes the fields back at the offsets just read, with ID and TemplateID going through
        /// setters.
        /// </summary>
        public unsafe void SavePropClassToObject_PassiveSpawns(CPassiveSpawnObj* passiveSpawn, CPassiveSpawnProp prop)
        {
            Module1.SetID(passiveSpawn, prop.ID);
            Module1.SetTemplateID(passiveSpawn, prop.TemplateID);
            Module1.SetString((std.@string*)((Byte*)passiveSpawn + 12), prop.Name);
            *(Int32*)((Byte*)passiveSpawn + 36) = prop.MapId;
            *(Single*)((Byte*)passiveSpawn + 40) = prop.X;
            *(Single*)((Byte*)passiveSpawn + 44) = prop.Y;
            *(Single*)((Byte*)passiveSpawn + 48) = prop.Z;
            *(Single*)((Byte*)passiveSpawn + 52) = prop.RotateX;
            *(Single*)((Byte*)passiveSpawn + 56) = prop.RotateY;
            *(Single*)((Byte*)passiveSpawn + 60) = prop.RotateZ;
            *(Single*)((Byte*)passiveSpawn + 64) = prop.ScaleFactor;
        }

        /// <summary>
        /// Rebuilds the Spells branch from the store at game offset 172, with 88-byte records.
        /// </summary>
        public unsafe void InitDatabaseDataNodeSpells()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["Spells"];
            storeNode.Nodes.Clear();
            SpellsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 172);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CSpellProp prop = new CSpellProp();
                InitPropClassFromObject_Spells(prop, (CSpell*)Module1.Store_GetAt(store, i));
                SpellsProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// CastTime is a float at byte 60 (slot 15). The bytes between SpellType at 32 and byte 60
        /// belong to no column.
        /// </summary>
        public unsafe void InitPropClassFromObject_Spells(CSpellProp prop, CSpell* spell)
        {
            prop.ID = Module1.GetID(spell);
            prop.Name = Module1.GetString((std.@string*)((Byte*)spell + 8));
            prop.SpellType = (ESpellTypeM)Module1.GetSpellType(spell);
            prop.CastTime = Module1.GetCastTime(spell);
        }

        /// <summary>
        /// Mirrors the read, casting SpellType back to ESpellType for its setter.
        /// </summary>
        public unsafe void SavePropClassToObject_Spells(CSpell* spell, CSpellProp prop)
        {
            Module1.SetID(spell, prop.ID);
            Module1.SetString((std.@string*)((Byte*)spell + 8), prop.Name);
            Module1.SetSpellType(spell, (ESpellType)prop.SpellType);
            Module1.SetCastTime(spell, prop.CastTime);
        }

        /// <summary>
        /// Rebuilds the Quests branch from the store at game offset 196, with 124-byte records.
        /// </summary>
        public unsafe void InitDatabaseDataNodeQuests()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["Quests"];
            storeNode.Nodes.Clear();
            QuestsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 196);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CQuestProp prop = new CQuestProp();
                InitPropClassFromObject_Quests(prop, (CQuest*)Module1.Store_GetAt(store, i));
                QuestsProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Every quest field except Name is an int read through an accessor.
        /// </summary>
        public unsafe void InitPropClassFromObject_Quests(CQuestProp prop, CQuest* quest)
        {
            prop.ID = Module1.GetID(quest);
            prop.Name = Module1.GetString((std.@string*)((Byte*)quest + 8));
            prop.ReqLevel = Module1.GetReqLevel(quest);
            prop.Objective1Type = Module1.GetObjective1Type(quest);
            prop.RewardXP = Module1.GetRewardXP(quest);
            prop.RewardItem1 = Module1.GetRewardItem1(quest);
            prop.RewardItem2 = Module1.GetRewardItem2(quest);
        }

        /// <summary>
        /// Writes the six quest fields back in the order of the read.
        /// </summary>
        public unsafe void SavePropClassToObject_Quests(CQuest* quest, CQuestProp prop)
        {
            Module1.SetID(quest, prop.ID);
            Module1.SetString((std.@string*)((Byte*)quest + 8), prop.Name);
            Module1.SetReqLevel(quest, prop.ReqLevel);
            Module1.SetObjective1Type(quest, prop.Objective1Type);
            Module1.SetRewardXP(quest, prop.RewardXP);
            Module1.SetRewardItem1(quest, prop.RewardItem1);
            Module1.SetRewardItem2(quest, prop.RewardItem2);
        }

        /// <summary>
        /// Rebuilds the Guilds branch from the store at game offset 188, with 32-byte records
        /// holding only ID and Name.
        /// </summary>
        public unsafe void InitDatabaseDataNodeGuilds()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["Guilds"];
            storeNode.Nodes.Clear();
            GuildsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 188);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CGuildProp prop = new CGuildProp();
                InitPropClassFromObject_Guilds(prop, (CGuild*)Module1.Store_GetAt(store, i));
                GuildsProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// A guild carries only its ID and its Name at byte 8.
        /// </summary>
        public unsafe void InitPropClassFromObject_Guilds(CGuildProp prop, CGuild* guild)
        {
            prop.ID = Module1.GetID(guild);
            prop.Name = Module1.GetString((std.@string*)((Byte*)guild + 8));
        }

        public unsafe void SavePropClassToObject_Guilds(CGuild* guild, CGuildProp prop)
        {
            Module1.SetID(guild, prop.ID);
            Module1.SetString((std.@string*)((Byte*)guild + 8), prop.Name);
        }

        /// <summary>
        /// Rebuilds the Achievements branch from the store at game offset 200, with the same
        /// 32-byte ID-and-Name shape as guilds.
        /// </summary>
        public unsafe void InitDatabaseDataNodeAchievements()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["Achievements"];
            storeNode.Nodes.Clear();
            AchievementsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 200);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CAchievementProp prop = new CAchievementProp();
                InitPropClassFromObject_Achievements(prop, (CAchievement*)Module1.Store_GetAt(store, i));
                AchievementsProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        public unsafe void InitPropClassFromObject_Achievements(CAchievementProp prop, CAchievement* achievement)
        {
            prop.ID = Module1.GetID(achievement);
            prop.Name = Module1.GetString((std.@string*)((Byte*)achievement + 8));
        }

        public unsafe void SavePropClassToObject_Achievements(CAchievement* achievement, CAchievementProp prop)
        {
            Module1.SetID(achievement, prop.ID);
            Module1.SetString((std.@string*)((Byte*)achievement + 8), prop.Name);
        }

        /// <summary>
        /// Rebuilds the InventoryItems branch from the store at game offset 204.
        /// </summary>
        public unsafe void InitDatabaseDataNodeInventoryItems()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["InventoryItems"];
            storeNode.Nodes.Clear();
            InventoryItemsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 204);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CInventoryItemProp prop = new CInventoryItemProp();
                InitPropClassFromObject_InventoryItems(prop, (CInventoryItem*)Module1.Store_GetAt(store, i));
                InventoryItemsProps[prop.ID] = prop;
                // Labelled by ID only, because InventoryItems have no Name column.
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID.ToString(), "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// BagID, Slot and ItemID are at bytes 32, 36 and 40 in the layout; ID is at 4.
        /// </summary>
        public unsafe void InitPropClassFromObject_InventoryItems(CInventoryItemProp prop, CInventoryItem* inventoryItem)
        {
            prop.ID = Module1.GetID(inventoryItem);
            prop.BagID = Module1.GetBagID(inventoryItem);
            prop.Slot = Module1.GetSlot(inventoryItem);
            prop.ItemID = Module1.GetItemID(inventoryItem);
        }

        public unsafe void SavePropClassToObject_InventoryItems(CInventoryItem* inventoryItem, CInventoryItemProp prop)
        {
            Module1.SetID(inventoryItem, prop.ID);
            Module1.SetBagID(inventoryItem, prop.BagID);
            Module1.SetSlot(inventoryItem, prop.Slot);
            Module1.SetItemID(inventoryItem, prop.ItemID);
        }

        /// <summary>
        /// Rebuilds the Maps branch from the store at game offset 176, with 56-byte records.
        /// </summary>
        public unsafe void InitDatabaseDataNodeMaps()
        {
            TreeNode storeNode = this.databaseObjectsTreeView.Nodes["Maps"];
            storeNode.Nodes.Clear();
            MapsProps.Clear();
            void* store = *(void**)((Byte*)Module1.GetGame() + 176);
            for (int i = 0; i < Module1.Store_GetSize(store); i++)
            {
                CMapProp prop = new CMapProp();
                InitPropClassFromObject_Maps(prop, (CMap*)Module1.Store_GetAt(store, i));
                MapsProps[prop.ID] = prop;
                storeNode.Nodes.Add(prop.ID.ToString(), prop.ID + " " + prop.Name, "green_light.bmp", "green_light.bmp").Tag = prop;
            }
        }

        /// <summary>
        /// Maps hold two strings, Name at 8 and TextName at 32.
        /// </summary>
        public unsafe void InitPropClassFromObject_Maps(CMapProp prop, CMap* map)
        {
            prop.ID = Module1.GetID(map);
            prop.Name = Module1.GetString((std.@string*)((Byte*)map + 8));
            prop.TextName = Module1.GetString((std.@string*)((Byte*)map + 32));
        }

        public unsafe void SavePropClassToObject_Maps(CMap* map, CMapProp prop)
        {
            Module1.SetID(map, prop.ID);
            Module1.SetString((std.@string*)((Byte*)map + 8), prop.Name);
            Module1.SetString((std.@string*)((Byte*)map + 32), prop.TextName);
        }

        /// <summary>
        /// Hands the grid's selected object, which may be null, to
        /// AddToCurrentDatabasePropertyGridObjectDB.
        /// </summary>
        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddToCurrentDatabasePropertyGridObjectDB(databasePropertyGrid.SelectedObject);
        }

        // Delete is Object > Delete's key, taken in the form's key preview (KeyPreview) rather than
        // as a menu shortcut, so that a text field, such as a grid value being edited, keeps it.
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // 0x100 is the Windows key-down message.
            const int WM_KEYDOWN = 0x100;
            // Only a bare Delete counts. With Shift, Ctrl or Alt held, or with focus in a
            // TextBoxBase, the key is processed as usual. Control.FromHandle returns null for a
            // window that is not a Windows Forms control, so such a window does not block the
            // shortcut.
            if (m.Msg == WM_KEYDOWN && (Keys)m.WParam.ToInt32() == Keys.Delete && ModifierKeys == Keys.None && !(Control.FromHandle(m.HWnd) is TextBoxBase))
            {
                // PerformClick runs the same handler as choosing the menu item.
                deleteCurrentToolStripMenuItem.PerformClick();
                // Returning true marks the key as handled, so the focused control never receives
                // it.
                return true;
            }
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// Deletes whatever the Database grid shows, whichever tab is selected.
        /// </summary>
        private void deleteCurrentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteCurrentDatabasePropertyGridObject(databasePropertyGrid.SelectedObject);
        }

        /// <summary>
        /// Save follows the selected tab: each of the three tabs saves its own grid's object, and
        /// any other tab saves nothing.
        /// </summary>
        private void saveCurrentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.tabControl.SelectedTab == databaseObjectsTab)
            {
                SaveCurrentDatabasePropertyGridObject(databasePropertyGrid.SelectedObject);
            }
            if (this.tabControl.SelectedTab == worldObjectsTab)
            {
                SaveCurrentWorldObjectsPropertyGridObject(worldObjectsPropertyGrid.SelectedObject);
            }
            if (this.tabControl.SelectedTab == assetObjectsTab)
            {
                SaveCurrentAssetObjectsPropertyGridObject(assetObjectsPropertyGrid.SelectedObject);
            }
        }

        /// <summary>
        /// Duplicates from the Database grid, whichever tab is selected.
        /// </summary>
        private void duplicateCurrentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DuplicateCurrentDatabasePropertyGridObject(databasePropertyGrid.SelectedObject);
        }

        /// <summary>
        /// The selected prop goes into the record of its ID in its store and into the record's
        /// row; then it is clean again and the selected node shows the green light.
        /// </summary>
        public unsafe void SaveCurrentDatabasePropertyGridObject(object SelectedObj)
        {
            // With nothing selected, only the grid refresh at the end runs.
            if (SelectedObj != null)
            {
                // The checks compare exact types, so at most one branch runs.
                if (SelectedObj.GetType() == typeof(CPlayerProp))
                {
                    // Each branch finds the record by the prop's ID, copies the prop into it and
                    // then writes the row. The copy must come first, because Store_SaveItem reads
                    // the record's memory. The ID must still be the one the record was loaded
                    // with, because it is both the search key and the row's WHERE key.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 136);
                    var player = (CPlayer*)Module1.Store_Find(store, ((CPlayerProp)SelectedObj).ID);
                    SavePropClassToObject_Players(player, (CPlayerProp)SelectedObj);
                    Module1.Store_SaveItem(store, player);
                }
                if (SelectedObj.GetType() == typeof(CCharacterProp))
                {
                    // Store_Find reads the character's ID at byte 36, the ID column's offset, so
                    // the Characters branch needs no special handling.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 140);
                    var character = (CCharacterObj*)Module1.Store_Find(store, ((CCharacterProp)SelectedObj).ID);
                    SavePropClassToObject_Characters(character, (CCharacterProp)SelectedObj);
                    Module1.Store_SaveItem(store, character);
                }
                if (SelectedObj.GetType() == typeof(CMobSpawnProp))
                {
                    // Mob spawns are looked up in the store at offset 156 and saved in the same
                    // two steps.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 156);
                    var mobSpawn = (CMobSpawnObj*)Module1.Store_Find(store, ((CMobSpawnProp)SelectedObj).ID);
                    SavePropClassToObject_MobSpawns(mobSpawn, (CMobSpawnProp)SelectedObj);
                    Module1.Store_SaveItem(store, mobSpawn);
                }
                if (SelectedObj.GetType() == typeof(CMobTemplateProp))
                {
                    // Mob templates at 160: all six strings are copied into the record before the
                    // UPDATE reads them.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 160);
                    var mobTemplate = (CMobTemplate*)Module1.Store_Find(store, ((CMobTemplateProp)SelectedObj).ID);
                    SavePropClassToObject_MobTemplates(mobTemplate, (CMobTemplateProp)SelectedObj);
                    Module1.Store_SaveItem(store, mobTemplate);
                }
                if (SelectedObj.GetType() == typeof(CItemProp))
                {
                    // Items at 144 go through SavePropClassToObject_Items before their row is
                    // written.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 144);
                    var item = (CItem*)Module1.Store_Find(store, ((CItemProp)SelectedObj).ID);
                    SavePropClassToObject_Items(item, (CItemProp)SelectedObj);
                    Module1.Store_SaveItem(store, item);
                }
                if (SelectedObj.GetType() == typeof(CItemTemplateProp))
                {
                    void* store = *(void**)((Byte*)Module1.GetGame() + 148);
                    var itemTemplate = (CItemTemplate*)Module1.Store_Find(store, ((CItemTemplateProp)SelectedObj).ID);
                    SavePropClassToObject_ItemTemplates(itemTemplate, (CItemTemplateProp)SelectedObj);
                    Module1.Store_SaveItem(store, itemTemplate);
                }
                if (SelectedObj.GetType() == typeof(CLootTableProp))
                {
                    // Loot tables at 152: all ten ID and chance pairs reach the UPDATE together.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 152);
                    var lootTable = (CLootTable*)Module1.Store_Find(store, ((CLootTableProp)SelectedObj).ID);
                    SavePropClassToObject_LootTables(lootTable, (CLootTableProp)SelectedObj);
                    Module1.Store_SaveItem(store, lootTable);
                }
                if (SelectedObj.GetType() == typeof(CPassiveTemplateProp))
                {
                    void* store = *(void**)((Byte*)Module1.GetGame() + 168);
                    var passiveTemplate = (CPassiveTemplate*)Module1.Store_Find(store, ((CPassiveTemplateProp)SelectedObj).ID);
                    SavePropClassToObject_PassiveTemplates(passiveTemplate, (CPassiveTemplateProp)SelectedObj);
                    Module1.Store_SaveItem(store, passiveTemplate);
                }
                if (SelectedObj.GetType() == typeof(CPassiveSpawnProp))
                {
                    // Passive spawns at 164, with ID at byte 4 like most records.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 164);
                    var passiveSpawn = (CPassiveSpawnObj*)Module1.Store_Find(store, ((CPassiveSpawnProp)SelectedObj).ID);
                    SavePropClassToObject_PassiveSpawns(passiveSpawn, (CPassiveSpawnProp)SelectedObj);
                    Module1.Store_SaveItem(store, passiveSpawn);
                }
                if (SelectedObj.GetType() == typeof(CSpellProp))
                {
                    void* store = *(void**)((Byte*)Module1.GetGame() + 172);
                    var spell = (CSpell*)Module1.Store_Find(store, ((CSpellProp)SelectedObj).ID);
                    SavePropClassToObject_Spells(spell, (CSpellProp)SelectedObj);
                    Module1.Store_SaveItem(store, spell);
                }
                if (SelectedObj.GetType() == typeof(CQuestProp))
                {
                    // Quests at 196 follow the same find, copy and write order.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 196);
                    var quest = (CQuest*)Module1.Store_Find(store, ((CQuestProp)SelectedObj).ID);
                    SavePropClassToObject_Quests(quest, (CQuestProp)SelectedObj);
                    Module1.Store_SaveItem(store, quest);
                }
                if (SelectedObj.GetType() == typeof(CGuildProp))
                {
                    void* store = *(void**)((Byte*)Module1.GetGame() + 188);
                    var guild = (CGuild*)Module1.Store_Find(store, ((CGuildProp)SelectedObj).ID);
                    SavePropClassToObject_Guilds(guild, (CGuildProp)SelectedObj);
                    Module1.Store_SaveItem(store, guild);
                }
                if (SelectedObj.GetType() == typeof(CAchievementProp))
                {
                    void* store = *(void**)((Byte*)Module1.GetGame() + 200);
                    var achievement = (CAchievement*)Module1.Store_Find(store, ((CAchievementProp)SelectedObj).ID);
                    SavePropClassToObject_Achievements(achievement, (CAchievementProp)SelectedObj);
                    Module1.Store_SaveItem(store, achievement);
                }
                if (SelectedObj.GetType() == typeof(CInventoryItemProp))
                {
                    // Inventory items at 204 update their BagID, Slot and ItemID columns along
                    // with ID.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 204);
                    var inventoryItem = (CInventoryItem*)Module1.Store_Find(store, ((CInventoryItemProp)SelectedObj).ID);
                    SavePropClassToObject_InventoryItems(inventoryItem, (CInventoryItemProp)SelectedObj);
                    Module1.Store_SaveItem(store, inventoryItem);
                }
                if (SelectedObj.GetType() == typeof(CMapProp))
                {
                    // Maps at 176, the last store branch, write both strings.
                    void* store = *(void**)((Byte*)Module1.GetGame() + 176);
                    var map = (CMap*)Module1.Store_Find(store, ((CMapProp)SelectedObj).ID);
                    SavePropClassToObject_Maps(map, (CMapProp)SelectedObj);
                    Module1.Store_SaveItem(store, map);
                }
                ((CCommonProp)SelectedObj).Dirty = false;
                // The node returns to the green light once the row is written, alongside clearing
                // Dirty on the prop.
                this.databaseObjectsTreeView.SelectedNode.ImageKey = "green_light.bmp";
                this.databaseObjectsTreeView.SelectedNode.SelectedImageKey = "green_light.bmp";
            }
            // Redraws the grid, including when nothing was selected.
            databasePropertyGrid.Refresh();
        }

        /// <summary>
        /// A new record of the selected prop's type takes the prop's values and ID 0, so its
        /// store gives it a fresh ID.
        /// </summary>
        public unsafe void DuplicateCurrentDatabasePropertyGridObject(object SelectedObj)
        {
            // With nothing selected, no record is made.
            if (SelectedObj != null)
            {
                if (SelectedObj.GetType() == typeof(CPlayerProp))
                {
                    // @new returns a raw block sized by sizeof(CPlayer). The constructor below
                    // zeroes 92 bytes of it, the Players record size in StoreTables.
                    var player = (CPlayer*)Module1.@new((uint)sizeof(CPlayer));
                    CPlayer* playerObj;
                    // constructed stays false only if the constructor throws. In that case finally
                    // deletes the raw block and the exception continues up.
                    bool constructed = false;
                    try
                    {
                        if (player != null)
                        {
                            // ConstructRecord zeroes the block and sets up its empty strings
                            // before any value is copied in.
                            playerObj = Module1.CPlayer_CPlayer(player);
                        }
                        else
                        {
                            playerObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(player);
                        }
                    }
                    // The prop's values, ID included, are copied into the new record. ID is set to
                    // 0 only afterwards, because this copy would overwrite an earlier 0.
                    SavePropClassToObject_Players(playerObj, (CPlayerProp)SelectedObj);
                    *(Int32*)((Byte*)playerObj + 4) = 0;
                    // Store_AddItem inserts the row, replaces the 0 with the database's new ID and
                    // takes ownership of the record.
                    Module1.PlayersStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 136), playerObj);
                    // The rebuild drops every Players node and prop and makes fresh ones from the
                    // records. The copy appears under its new ID, every node shows the green light
                    // again, and values typed into this store's props but not yet saved do not
                    // carry over.
                    InitDatabaseDataNodePlayers();
                }
                if (SelectedObj.GetType() == typeof(CCharacterProp))
                {
                    // A character is allocated at sizeof(CCharacterObj), and its constructor
                    // zeroes the 384 bytes StoreTables lists.
                    var character = (CCharacterObj*)Module1.@new((uint)sizeof(CCharacterObj));
                    CCharacterObj* characterObj;
                    bool constructed = false;
                    try
                    {
                        if (character != null)
                        {
                            characterObj = Module1.CCharacterObj_CCharacterObj(character, 1);
                        }
                        else
                        {
                            characterObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(character);
                        }
                    }
                    // The character's ID is zeroed at byte 36, where its ID lives, not at byte 4.
                    SavePropClassToObject_Characters(characterObj, (CCharacterProp)SelectedObj);
                    *(Int32*)((Byte*)characterObj + 36) = 0;
                    // Inserted into the Characters store at 140, which sets byte 36 to the new ID.
                    Module1.CharactersStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 140), characterObj);
                    InitDatabaseDataNodeCharacters();
                }
                if (SelectedObj.GetType() == typeof(CMobSpawnProp))
                {
                    var mobSpawn = (CMobSpawnObj*)Module1.@new((uint)sizeof(CMobSpawnObj));
                    CMobSpawnObj* mobSpawnObj;
                    bool constructed = false;
                    try
                    {
                        if (mobSpawn != null)
                        {
                            // Mob spawns get a 312-byte blank record before the copy.
                            mobSpawnObj = Module1.CMobSpawnObj_CMobSpawnObj(mobSpawn, 1);
                        }
                        else
                        {
                            mobSpawnObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(mobSpawn);
                        }
                    }
                    SavePropClassToObject_MobSpawns(mobSpawnObj, (CMobSpawnProp)SelectedObj);
                    *(Int32*)((Byte*)mobSpawnObj + 4) = 0;
                    // Inserted at game offset 156; the tree is then rebuilt from that store.
                    Module1.MobSpawnsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 156), mobSpawnObj);
                    InitDatabaseDataNodeMobSpawns();
                }
                if (SelectedObj.GetType() == typeof(CMobTemplateProp))
                {
                    var mobTemplate = (CMobTemplate*)Module1.@new((uint)sizeof(CMobTemplate));
                    CMobTemplate* mobTemplateObj;
                    bool constructed = false;
                    try
                    {
                        if (mobTemplate != null)
                        {
                            // Mob templates get a 192-byte blank record whose six strings start
                            // empty, so SetString can assign into each.
                            mobTemplateObj = Module1.CMobTemplate_CMobTemplate(mobTemplate);
                        }
                        else
                        {
                            mobTemplateObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(mobTemplate);
                        }
                    }
                    SavePropClassToObject_MobTemplates(mobTemplateObj, (CMobTemplateProp)SelectedObj);
                    *(Int32*)((Byte*)mobTemplateObj + 4) = 0;
                    // Inserted at game offset 160 with a fresh ID.
                    Module1.MobTemplatesStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 160), mobTemplateObj);
                    InitDatabaseDataNodeMobTemplates();
                }
                if (SelectedObj.GetType() == typeof(CItemProp))
                {
                    var item = (CItem*)Module1.@new((uint)sizeof(CItem));
                    CItem* itemObj;
                    bool constructed = false;
                    try
                    {
                        if (item != null)
                        {
                            // Items get a 44-byte blank record.
                            itemObj = Module1.CItem_CItem(item);
                        }
                        else
                        {
                            itemObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(item);
                        }
                    }
                    // Items are filled through SavePropClassToObject_Items, after which their ID
                    // at byte 4 is zeroed.
                    SavePropClassToObject_Items(itemObj, (CItemProp)SelectedObj);
                    *(Int32*)((Byte*)itemObj + 4) = 0;
                    // Inserted at game offset 144; the rebuilt branch labels the copy by its new
                    // ID alone.
                    Module1.ItemsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 144), itemObj);
                    InitDatabaseDataNodeItems();
                }
                if (SelectedObj.GetType() == typeof(CItemTemplateProp))
                {
                    var itemTemplate = (CItemTemplate*)Module1.@new((uint)sizeof(CItemTemplate));
                    CItemTemplate* itemTemplateObj;
                    bool constructed = false;
                    try
                    {
                        if (itemTemplate != null)
                        {
                            // Item templates get a 112-byte blank record with three empty strings.
                            itemTemplateObj = Module1.CItemTemplate_CItemTemplate(itemTemplate);
                        }
                        else
                        {
                            itemTemplateObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(itemTemplate);
                        }
                    }
                    SavePropClassToObject_ItemTemplates(itemTemplateObj, (CItemTemplateProp)SelectedObj);
                    *(Int32*)((Byte*)itemTemplateObj + 4) = 0;
                    // Inserted at game offset 148.
                    Module1.ItemTemplatesStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 148), itemTemplateObj);
                    InitDatabaseDataNodeItemTemplates();
                }
                if (SelectedObj.GetType() == typeof(CLootTableProp))
                {
                    var lootTable = (CLootTable*)Module1.@new((uint)sizeof(CLootTable));
                    CLootTable* lootTableObj;
                    bool constructed = false;
                    try
                    {
                        if (lootTable != null)
                        {
                            // Loot tables get a 112-byte blank record, so every ID and chance pair
                            // starts at 0 before the copy.
                            lootTableObj = Module1.CLootTable_CLootTable(lootTable);
                        }
                        else
                        {
                            lootTableObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(lootTable);
                        }
                    }
                    SavePropClassToObject_LootTables(lootTableObj, (CLootTableProp)SelectedObj);
                    *(Int32*)((Byte*)lootTableObj + 4) = 0;
                    // Inserted at game offset 152.
                    Module1.LootTablesStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 152), lootTableObj);
                    InitDatabaseDataNodeLootTables();
                }
                if (SelectedObj.GetType() == typeof(CPassiveTemplateProp))
                {
                    var passiveTemplate = (CPassiveTemplate*)Module1.@new((uint)sizeof(CPassiveTemplate));
                    CPassiveTemplate* passiveTemplateObj;
                    bool constructed = false;
                    try
                    {
                        if (passiveTemplate != null)
                        {
                            // Passive templates get a 64-byte blank record.
                            passiveTemplateObj = Module1.CPassiveTemplate_CPassiveTemplate(passiveTemplate);
                        }
                        else
                        {
                            passiveTemplateObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(passiveTemplate);
                        }
                    }
                    SavePropClassToObject_PassiveTemplates(passiveTemplateObj, (CPassiveTemplateProp)SelectedObj);
                    *(Int32*)((Byte*)passiveTemplateObj + 4) = 0;
                    // Inserted at game offset 168.
                    Module1.PassiveTemplatesStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 168), passiveTemplateObj);
                    InitDatabaseDataNodePassiveTemplates();
                }
                if (SelectedObj.GetType() == typeof(CPassiveSpawnProp))
                {
                    var passiveSpawn = (CPassiveSpawnObj*)Module1.@new((uint)sizeof(CPassiveSpawnObj));
                    CPassiveSpawnObj* passiveSpawnObj;
                    bool constructed = false;
                    try
                    {
                        if (passiveSpawn != null)
                        {
                            // Passive spawns get a 136-byte blank record.
                            passiveSpawnObj = Module1.CPassiveSpawnObj_CPassiveSpawnObj(passiveSpawn, 1);
                        }
                        else
                        {
                            passiveSpawnObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(passiveSpawn);
                        }
                    }
                    SavePropClassToObject_PassiveSpawns(passiveSpawnObj, (CPassiveSpawnProp)SelectedObj);
                    *(Int32*)((Byte*)passiveSpawnObj + 4) = 0;
                    // Inserted at game offset 164.
                    Module1.PassiveSpawnsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 164), passiveSpawnObj);
                    InitDatabaseDataNodePassiveSpawns();
                }
                if (SelectedObj.GetType() == typeof(CSpellProp))
                {
                    var spell = (CSpell*)Module1.@new((uint)sizeof(CSpell));
                    CSpell* spellObj;
                    bool constructed = false;
                    try
                    {
                        if (spell != null)
                        {
                            // Spells get an 88-byte blank record, with CastTime at byte 60
                            // starting at 0.
                            spellObj = Module1.CSpell_CSpell(spell);
                        }
                        else
                        {
                            spellObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(spell);
                        }
                    }
                    SavePropClassToObject_Spells(spellObj, (CSpellProp)SelectedObj);
                    *(Int32*)((Byte*)spellObj + 4) = 0;
                    // Inserted at game offset 172.
                    Module1.SpellsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 172), spellObj);
                    InitDatabaseDataNodeSpells();
                }
                if (SelectedObj.GetType() == typeof(CQuestProp))
                {
                    var quest = (CQuest*)Module1.@new((uint)sizeof(CQuest));
                    CQuest* questObj;
                    bool constructed = false;
                    try
                    {
                        if (quest != null)
                        {
                            // Quests get a 124-byte blank record.
                            questObj = Module1.CQuest_CQuest(quest);
                        }
                        else
                        {
                            questObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(quest);
                        }
                    }
                    SavePropClassToObject_Quests(questObj, (CQuestProp)SelectedObj);
                    *(Int32*)((Byte*)questObj + 4) = 0;
                    // Inserted at game offset 196.
                    Module1.QuestsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 196), questObj);
                    InitDatabaseDataNodeQuests();
                }
                if (SelectedObj.GetType() == typeof(CGuildProp))
                {
                    var guild = (CGuild*)Module1.@new((uint)sizeof(CGuild));
                    CGuild* guildObj;
                    bool constructed = false;
                    try
                    {
                        if (guild != null)
                        {
                            // Guilds get a 32-byte blank record holding only ID and Name.
                            guildObj = Module1.CGuild_CGuild(guild);
                        }
                        else
                        {
                            guildObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(guild);
                        }
                    }
                    SavePropClassToObject_Guilds(guildObj, (CGuildProp)SelectedObj);
                    *(Int32*)((Byte*)guildObj + 4) = 0;
                    // Inserted at game offset 188.
                    Module1.GuildsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 188), guildObj);
                    InitDatabaseDataNodeGuilds();
                }
                if (SelectedObj.GetType() == typeof(CAchievementProp))
                {
                    var achievement = (CAchievement*)Module1.@new((uint)sizeof(CAchievement));
                    CAchievement* achievementObj;
                    bool constructed = false;
                    try
                    {
                        if (achievement != null)
                        {
                            // Achievements get the same 32-byte shape as guilds.
                            achievementObj = Module1.CAchievement_CAchievement(achievement);
                        }
                        else
                        {
                            achievementObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(achievement);
                        }
                    }
                    SavePropClassToObject_Achievements(achievementObj, (CAchievementProp)SelectedObj);
                    *(Int32*)((Byte*)achievementObj + 4) = 0;
                    // Inserted at game offset 200.
                    Module1.AchievementsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 200), achievementObj);
                    InitDatabaseDataNodeAchievements();
                }
                if (SelectedObj.GetType() == typeof(CInventoryItemProp))
                {
                    var inventoryItem = (CInventoryItem*)Module1.@new((uint)sizeof(CInventoryItem));
                    CInventoryItem* inventoryItemObj;
                    bool constructed = false;
                    try
                    {
                        if (inventoryItem != null)
                        {
                            // Inventory items get a 44-byte blank record.
                            inventoryItemObj = Module1.CInventoryItem_CInventoryItem(inventoryItem);
                        }
                        else
                        {
                            inventoryItemObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(inventoryItem);
                        }
                    }
                    SavePropClassToObject_InventoryItems(inventoryItemObj, (CInventoryItemProp)SelectedObj);
                    *(Int32*)((Byte*)inventoryItemObj + 4) = 0;
                    // Inserted at game offset 204; the rebuilt branch labels the copy by its new
                    // ID alone.
                    Module1.InventoryItemsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 204), inventoryItemObj);
                    InitDatabaseDataNodeInventoryItems();
                }
                if (SelectedObj.GetType() == typeof(CMapProp))
                {
                    var map = (CMap*)Module1.@new((uint)sizeof(CMap));
                    CMap* mapObj;
                    bool constructed = false;
                    try
                    {
                        if (map != null)
                        {
                            // Maps get a 56-byte blank record with two empty strings.
                            mapObj = Module1.CMap_CMap(map);
                        }
                        else
                        {
                            mapObj = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            Module1.delete(map);
                        }
                    }
                    SavePropClassToObject_Maps(mapObj, (CMapProp)SelectedObj);
                    *(Int32*)((Byte*)mapObj + 4) = 0;
                    // Inserted at game offset 176, the last store handled here.
                    Module1.MapsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 176), mapObj);
                    InitDatabaseDataNodeMaps();
                }
            }
            // Redraws the grid, including when nothing was selected or duplicated.
            databasePropertyGrid.Refresh();
        }
    }
}
