/*
 * Loads the game's record stores from a MySQL database at start, keeps each one as a native vector
 * of record pointers inside a game object, and writes changes back one row at a time. StoreTables
 * drives all of it. StoreColumns is parsed from it once, and each column's byte offset and kind
 * decide three things: how StartGame reads a row into a record, how StoreCommand turns a record
 * into SQL parameters, and how strings are set up and torn down. StartGame must run before any
 * other store call, because it creates the game object and opens the shared connection that every
 * command uses. ShutdownGame frees all of it and leaves game null. Records are raw blocks owned by
 * their store: Store_AddItem takes ownership, and Store_RemoveItem and ShutdownGame free them with
 * FreeRecord.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using MySqlConnector;

internal unsafe partial class Module1
{
    /// <summary>
    /// The game's 15 stores, one table each: the table name, the byte offset of the store pointer
    /// in the game object, the record size, then the columns as name:slot (slot n is byte 4n of the
    /// record; s marks a std::string, f a float, anything else an int). ID comes first.
    /// </summary>
    internal static readonly string[] StoreTables =
    {
        "Players 136 92 ID:1 Name:2s Password:8s Email:14s AccessLevel:20",
        "Characters 140 384 ID:9 Level:10 Race:11 Class:12 PlayerID:13 Gender:14 GuildID:15 BagBackpack:16 Bag2:17 Bag3:18 Bag4:19 Bag5:20 Name:21s MapId:27 X:28f Y:29f Z:30f RotateX:31f RotateY:32f RotateZ:33f ScaleFactor:34f",
        "MobSpawns 156 312 ID:1 Level:2 TemplateID:3 Name:4s MapId:10 X:11f Y:12f Z:13f RotateX:14f RotateY:15f RotateZ:16f ScaleFactor:17f",
        "MobTemplates 160 192 ID:1 Name:2s Class:8 MobType:9 LevelMin:10 LevelMax:11 MovementSpeed:12f MovementRadius:13f LootTableID:14 ScaleFactor:15f ModelName:16s Skin:22 SkinTexture1:23s SkinTexture2:29s SkinTexture3:35s HealthMax:41 AffilName:42s",
        "Items 144 44 ID:1 TemplateID:2 Durability:3 Enchant:4",
        "ItemTemplates 148 112 ID:1 Name:2s Icon:8s ModelName:14s ItemLevel:20 RequiredLevel:21 Type:22 Quality:23 Slot:24 DurabilityMax:25 StackAmount:26 ContainerSlots:27",
        "LootTables 152 112 ID:1 Name:2s Item1ID:8 Item1Chance:9f Item2ID:10 Item2Chance:11f Item3ID:12 Item3Chance:13f Item4ID:14 Item4Chance:15f Item5ID:16 Item5Chance:17f LootTable1ID:18 LootTable1Chance:19f LootTable2ID:20 LootTable2Chance:21f LootTable3ID:22 LootTable3Chance:23f LootTable4ID:24 LootTable4Chance:25f LootTable5ID:26 LootTable5Chance:27f",
        "PassiveTemplates 168 64 ID:1 Name:2s PassiveType:8 ScaleFactor:9f ModelName:10s",
        "PassiveSpawns 164 136 ID:1 TemplateID:2 Name:3s MapId:9 X:10f Y:11f Z:12f RotateX:13f RotateY:14f RotateZ:15f ScaleFactor:16f",
        "Spells 172 88 ID:1 Name:2s SpellType:8 CastTime:15f",
        "Quests 196 124 ID:1 Name:2s ReqLevel:8 Objective1Type:9 RewardXP:10 RewardItem1:11 RewardItem2:12",
        "Guilds 188 32 ID:1 Name:2s",
        "Achievements 200 32 ID:1 Name:2s",
        "InventoryItems 204 44 ID:1 BagID:8 Slot:9 ItemID:10",
        "Maps 176 56 ID:1 Name:2s TextName:8s",
    };

    /// <summary>
    /// Parses each table line once. The first three fields (name, game offset, record size) are
    /// skipped, and each name:slot pair becomes (name, 4 × slot, last character). For example,
    /// "Name:2s" gives ("Name", 8, 's'), "X:28f" gives ("X", 112, 'f') and "ID:9" gives ("ID", 36,
    /// '9'); a kind other than s or f is treated as an int. Column order is kept, so for every
    /// listed table the first entry is its ID column.
    /// </summary>
    static readonly (string Name, int Offset, char Kind)[][] StoreColumns = StoreTables.Select(t => t.Split(' ').Skip(3)
        .Select(c => c.Split(':')).Select(c => (c[0], 4 * int.Parse(c[1].TrimEnd('s', 'f')), c[1].Last())).ToArray()).ToArray();

    /// <summary>
    /// The game object: a 208-byte block holding each store's pointer at that table's game offset.
    /// It is null before StartGame and after ShutdownGame.
    /// </summary>
    static void* game;
    /// <summary>
    /// The single connection every command in this file runs on. StartGame opens it and
    /// ShutdownGame disposes it.
    /// </summary>
    internal static MySqlConnection connection;

    /// <summary>
    /// Callers add a table's game offset to this pointer to reach its store, as the Database tab
    /// does with 136 for Players.
    /// </summary>
    internal static void* GetGame() => game;

    /// <summary>
    /// Reads one space-separated field of a table line. Field 1 is the store's byte offset in the
    /// game object and field 2 is the record size, so for Players StoreField(0, 1) is 136 and
    /// StoreField(0, 2) is 92. The line is split again on every call.
    /// </summary>
    static int StoreField(int table, int field) => int.Parse(StoreTables[table].Split(' ')[field]);

    /// <summary>
    /// Field 0 of the table line, which every statement built here places between backticks.
    /// </summary>
    static string TableName(int table) => StoreTables[table].Split(' ')[0];

    /// <summary>
    /// Connects to the database the settings name, makes the game object and loads every store
    /// from its table. A store is a vector of record pointers (begin, end, capacity) and its table's
    /// index.
    /// </summary>
    internal static void StartGame()
    {
        // Reads DbHost, DbPort, DbName, DbUser and DbPassword from the application settings.
        // uint.Parse throws if DbPort is missing or not a number, before any connection is
        // attempted.
        var settings = ConfigurationManager.AppSettings;
        connection = new MySqlConnection(new MySqlConnectionStringBuilder { Server = settings["DbHost"], Port = uint.Parse(settings["DbPort"]),
            Database = settings["DbName"], UserID = settings["DbUser"], Password = settings["DbPassword"] }.ConnectionString);
        connection.Open();
        // 208 bytes covers the highest store offset, 204, plus its 4-byte pointer. The loop below
        // zeroes all 52 ints, so any slot that no table names stays 0.
        game = @new(208u);
        for (int i = 0; i < 52; i++)
            ((int*)game)[i] = 0;
        for (int t = 0; t < StoreTables.Length; t++)
        {
            // A store is 16 bytes: the begin, end and capacity of its pointer array (all 0 while
            // empty), then the table index that Store_Find, StoreCommand and the save methods use
            // to pick their columns.
            int* store = (int*)@new(16u);
            store[0] = store[1] = store[2] = 0;
            store[3] = t;
            *(int**)((byte*)game + StoreField(t, 1)) = store;
            var columns = StoreColumns[t];
            // Selecting the columns by name in StoreColumns order makes reader value i correspond
            // to columns[i]. The using closes each reader before the next table's query runs on
            // the same connection.
            using (var reader = new MySqlCommand($"SELECT {string.Join(", ", columns.Select(c => $"`{c.Name}`"))} FROM `{TableName(t)}`", connection).ExecuteReader())
                while (reader.Read())
                {
                    // ConstructRecord must run before the fields are filled, so that every string
                    // slot is a valid empty string before SetString assigns to it.
                    void* item = ConstructRecord(@new((uint)StoreField(t, 2)), t);
                    for (int i = 0; i < columns.Length; i++)
                    {
                        byte* p = (byte*)item + columns[i].Offset;
                        // The column kind picks the read and write: 's' as a UTF-8 std::string,
                        // 'f' as a 4-byte float, anything else as a 4-byte int.
                        if (columns[i].Kind == 's')
                            SetString((std.@string*)p, reader.GetString(i));
                        else if (columns[i].Kind == 'f')
                            *(float*)p = reader.GetFloat(i);
                        else
                            *(int*)p = reader.GetInt32(i);
                    }
                    // From here the store owns the record, and ShutdownGame or Store_RemoveItem
                    // frees it.
                    Store_Push(store, item);
                }
        }
    }

    /// <summary>
    /// Frees every store with its records, then the game object, and closes the connection.
    /// </summary>
    internal static void ShutdownGame()
    {
        for (int t = 0; t < StoreTables.Length; t++)
        {
            // Reads each store back from its slot in the game object, the same offset StartGame
            // wrote it to.
            int* store = *(int**)((byte*)game + StoreField(t, 1));
            // Records are freed while the pointer array still exists, because Store_GetAt reads
            // through it. The array itself is released only afterwards.
            for (int i = 0; i < Store_GetSize(store); i++)
                FreeRecord(Store_GetAt(store, i), t);
            // A store that never received a record still has begin 0 and no array to delete.
            if (store[0] != 0)
                delete((void*)store[0]);
            delete(store);
        }
        // The game object is deleted last, after every store pointer in it has been read.
        delete(game);
        // Null marks the game as shut down; GetGame returns null from then on.
        game = null;
        connection.Dispose();
    }

    /// <summary>
    /// The record count of a store, which bounds the index in every loop over a store in this file.
    /// </summary>
    internal static int Store_GetSize(void* store) => (int)GetSize((std.wo*)store);

    /// <summary>
    /// store[0] is the begin pointer, and indexing it as an array of pointers gives the record.
    /// Nothing here checks the index, so it must be below Store_GetSize.
    /// </summary>
    internal static void* Store_GetAt(void* store, int index) => ((void**)*(int*)store)[index];

    internal static void* Store_Find(void* store, int ID)
    {
        // store[3] is the table index, and the first column of every table is its ID, so offset is
        // the ID's byte offset: 4 for Players, 36 for Characters.
        int offset = StoreColumns[((int*)store)[3]][0].Offset;
        // A linear scan that returns the first record with a matching ID, or null when no record
        // has it. With duplicate IDs only the first is found.
        for (int i = 0; i < Store_GetSize(store); i++)
            if (*(int*)((byte*)Store_GetAt(store, i) + offset) == ID)
                return Store_GetAt(store, i);
        return null;
    }

    static void Store_Push(int* store, void* item)
    {
        // The array is full when end equals capacity. This is also true of a new store, where all
        // three are 0.
        if (store[1] == store[2])
        {
            int size = Store_GetSize(store);
            // The new array holds 2 × size + 4 pointers (size × 8 + 16 bytes). An empty store
            // first gets 4 slots, then 12 once those 4 are used, then 28. The old pointers are
            // copied over, the old array is deleted, and end points just past the copied ones.
            int* block = (int*)@new((uint)(size * 8 + 16));
            for (int i = 0; i < size; i++)
                block[i] = ((int*)store[0])[i];
            if (store[0] != 0)
                delete((void*)store[0]);
            // The array's addresses are kept in the store's ints, which requires 32-bit pointers.
            store[0] = (int)block;
            store[1] = (int)(block + size);
            store[2] = (int)(block + size * 2 + 4);
        }
        *(void**)store[1] = item;
        // end moves by 4 bytes, one pointer slot.
        store[1] += 4;
    }

    /// <summary>
    /// A command on the store's table with every column of the record as a parameter (@Name).
    /// </summary>
    static MySqlCommand StoreCommand(void* store, void* item, string sql)
    {
        // Every parameter value is read from the record's current memory, so the record must hold
        // its final values before the command is built.
        var command = new MySqlCommand(sql, connection);
        foreach (var c in StoreColumns[((int*)store)[3]])
        {
            byte* p = (byte*)item + c.Offset;
            // Strings go in as .NET strings read with GetString, floats as float and everything
            // else as int. Each is boxed to object so one AddWithValue call fits every kind.
            command.Parameters.AddWithValue("@" + c.Name, c.Kind == 's' ? GetString((std.@string*)p) : c.Kind == 'f' ? *(float*)p : (object)*(int*)p);
        }
        return command;
    }

    /// <summary>
    /// Writes the record's row from its fields.
    /// </summary>
    internal static void Store_SaveItem(void* store, void* item)
    {
        var columns = StoreColumns[((int*)store)[3]];
        // Sets every column, ID included, to the record's values in the row whose ID is the
        // record's ID. If no row has that ID, the statement changes nothing.
        using (var command = StoreCommand(store, item, $"UPDATE `{TableName(((int*)store)[3])}` SET {string.Join(", ", columns.Select(c => $"`{c.Name}` = @{c.Name}"))} WHERE `ID` = @ID"))
            command.ExecuteNonQuery();
    }

    /// <summary>
    /// Inserts the record's row and keeps the record. An ID of 0 gets the ID the database assigns.
    /// </summary>
    internal static void Store_AddItem(void* store, void* item)
    {
        var columns = StoreColumns[((int*)store)[3]];
        // The column list and the VALUES list both follow StoreColumns order, and StoreCommand
        // supplies an @Name parameter for each column.
        using (var command = StoreCommand(store, item, $"INSERT INTO `{TableName(((int*)store)[3])}` ({string.Join(", ", columns.Select(c => $"`{c.Name}`"))}) VALUES ({string.Join(", ", columns.Select(c => "@" + c.Name))})"))
        {
            // If the insert throws, nothing below runs and the record is not pushed, so it stays
            // with the caller. Otherwise its ID field is overwritten with LastInsertedId, which
            // for an ID of 0 is the ID the database gave the row.
            command.ExecuteNonQuery();
            *(int*)((byte*)item + columns[0].Offset) = (int)command.LastInsertedId;
        }
        // The record is pushed only once its row has been inserted.
        Store_Push((int*)store, item);
    }

    /// <summary>
    /// Deletes the record's row, takes the record out of the store and frees it.
    /// </summary>
    internal static void Store_RemoveItem(void* store, int ID)
    {
        // The row is deleted by ID first, even when no record in the store has that ID.
        using (var command = new MySqlCommand($"DELETE FROM `{TableName(((int*)store)[3])}` WHERE `ID` = @ID", connection))
        {
            command.Parameters.AddWithValue("@ID", ID);
            command.ExecuteNonQuery();
        }
        void* item = Store_Find(store, ID);
        // A missing record ends the call here, after the row is gone, with the store left
        // unchanged.
        if (item == null)
            return;
        // Walks the pointer array from begin to the record's slot. The record was just found, so
        // the walk stops inside the array.
        int* p = (int*)*(int*)store;
        while (*(void**)p != item)
            p++;
        // Shifts every later pointer down one slot and pulls end back by one, keeping order:
        // removing B from [A, B, C] leaves [A, C].
        for (; p + 1 < (int*)((int*)store)[1]; p++)
            p[0] = p[1];
        ((int*)store)[1] -= 4;
        // The record is freed last, once no slot points at it.
        FreeRecord(item, ((int*)store)[3]);
    }

    /// <summary>
    /// A blank record: zero numbers, empty strings.
    /// </summary>
    static void* ConstructRecord(void* a, int table)
    {
        // Zeroes the table's record size in bytes, so every int and float field starts at 0.
        for (int i = 0, size = StoreField(table, 2); i < size; i++)
            ((byte*)a)[i] = 0;
        // Each string slot is then put into the empty-string state with Tidy(false, 0), which is
        // what SetString and GetString expect to find.
        foreach (var c in StoreColumns[table].Where(c => c.Kind == 's'))
            Tidy((std.@string*)((byte*)a + c.Offset), false, 0u);
        return a;
    }

    static void FreeRecord(void* a, int table)
    {
        // String slots are torn down with Tidy(true, 0) before the record's own block is deleted.
        // The record must not be used after this.
        foreach (var c in StoreColumns[table].Where(c => c.Kind == 's'))
            Tidy((std.@string*)((byte*)a + c.Offset), true, 0u);
        delete(a);
    }

    /// <summary>
    /// Reads the 24-byte std::string layout, where int 4 is the length in bytes and int 5 the
    /// capacity. With a capacity of 16 or more, the first 4 bytes point to the text; below 16, the
    /// text sits inline in the first 16 bytes. So a 3-byte name with capacity 15 is read in place,
    /// and a 20-byte name is read through the pointer. The bytes are decoded as UTF-8.
    /// </summary>
    internal static string GetString(std.@string* s) => Encoding.UTF8.GetString(16u <= (uint)*((int*)s + 5) ? *(byte**)s : (byte*)s, *((int*)s + 4));

    /// <summary>
    /// Assigns the text's UTF-8 bytes, through a std::string that refers to them in place.
    /// </summary>
    internal static void SetString(std.@string* s, string value)
    {
        // The appended NUL gives the source buffer a terminator. It counts in bytes.Length but is
        // left out of the length passed on.
        byte[] bytes = Encoding.UTF8.GetBytes(value + "\0");
        // fixed pins the array so its address stays valid while Assign copies from it.
        fixed (byte* b = bytes)
        {
            // Builds a 24-byte std::string on the stack that refers to the pinned bytes instead of
            // owning a copy.
            int* source = stackalloc int[6];
            *(byte**)source = b;
            // The length excludes the NUL. The capacity is the buffer length OR 16, so it is
            // always 16 or more and the pointer form is the one read. For "Bob" the buffer is 4
            // bytes, giving length 3 and capacity 20.
            source[4] = bytes.Length - 1;
            source[5] = bytes.Length | 16;
            // Copies from offset 0 as many bytes as the UTF-8 text has, which can exceed the
            // character count: "é" is 2 bytes.
            Assign(s, (std.@string*)source, 0u, (uint)(bytes.Length - 1));
        }
    }

    /// <summary>
    /// Typed entry points for each store. All of them forward to Store_AddItem or Store_RemoveItem,
    /// and the pointer type only names the record kind.
    /// </summary>
    internal static void PlayersStore_AddItem(void* store, CPlayer* item) => Store_AddItem(store, item);
    internal static void PlayersStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void CharactersStore_AddItem(void* store, CCharacterObj* item) => Store_AddItem(store, item);
    internal static void CharactersStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void MobSpawnsStore_AddItem(void* store, CMobSpawnObj* item) => Store_AddItem(store, item);
    internal static void MobSpawnsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void MobTemplatesStore_AddItem(void* store, CMobTemplate* item) => Store_AddItem(store, item);
    internal static void MobTemplatesStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void ItemsStore_AddItem(void* store, CItem* item) => Store_AddItem(store, item);
    internal static void ItemsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void ItemTemplatesStore_AddItem(void* store, CItemTemplate* item) => Store_AddItem(store, item);
    internal static void ItemTemplatesStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void LootTablesStore_AddItem(void* store, CLootTable* item) => Store_AddItem(store, item);
    internal static void LootTablesStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void PassiveTemplatesStore_AddItem(void* store, CPassiveTemplate* item) => Store_AddItem(store, item);
    internal static void PassiveTemplatesStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void PassiveSpawnsStore_AddItem(void* store, CPassiveSpawnObj* item) => Store_AddItem(store, item);
    internal static void PassiveSpawnsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void SpellsStore_AddItem(void* store, CSpell* item) => Store_AddItem(store, item);
    internal static void SpellsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void QuestsStore_AddItem(void* store, CQuest* item) => Store_AddItem(store, item);
    internal static void QuestsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void GuildsStore_AddItem(void* store, CGuild* item) => Store_AddItem(store, item);
    internal static void GuildsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void AchievementsStore_AddItem(void* store, CAchievement* item) => Store_AddItem(store, item);
    internal static void AchievementsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void InventoryItemsStore_AddItem(void* store, CInventoryItem* item) => Store_AddItem(store, item);
    internal static void InventoryItemsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);
    internal static void MapsStore_AddItem(void* store, CMap* item) => Store_AddItem(store, item);
    internal static void MapsStore_RemoveItem(void* store, int ID) => Store_RemoveItem(store, ID);

    /// <summary>
    /// Each constructor blanks a record using its type's table index, which must match that line's
    /// position in StoreTables: 0 for Players, 1 for Characters, and so on up to 14 for Maps.
    /// </summary>
    internal static CPlayer* CPlayer_CPlayer(CPlayer* a) => (CPlayer*)ConstructRecord(a, 0);
    internal static CCharacterObj* CCharacterObj_CCharacterObj(CCharacterObj* a, int A_1) => (CCharacterObj*)ConstructRecord(a, 1);
    internal static CMobSpawnObj* CMobSpawnObj_CMobSpawnObj(CMobSpawnObj* a, int A_1) => (CMobSpawnObj*)ConstructRecord(a, 2);
    internal static CMobTemplate* CMobTemplate_CMobTemplate(CMobTemplate* a) => (CMobTemplate*)ConstructRecord(a, 3);
    internal static CItem* CItem_CItem(CItem* a) => (CItem*)ConstructRecord(a, 4);
    internal static CItemTemplate* CItemTemplate_CItemTemplate(CItemTemplate* a) => (CItemTemplate*)ConstructRecord(a, 5);
    internal static CLootTable* CLootTable_CLootTable(CLootTable* a) => (CLootTable*)ConstructRecord(a, 6);
    internal static CPassiveTemplate* CPassiveTemplate_CPassiveTemplate(CPassiveTemplate* a) => (CPassiveTemplate*)ConstructRecord(a, 7);
    internal static CPassiveSpawnObj* CPassiveSpawnObj_CPassiveSpawnObj(CPassiveSpawnObj* a, int A_1) => (CPassiveSpawnObj*)ConstructRecord(a, 8);
    internal static CSpell* CSpell_CSpell(CSpell* a) => (CSpell*)ConstructRecord(a, 9);
    internal static CQuest* CQuest_CQuest(CQuest* a) => (CQuest*)ConstructRecord(a, 10);
    internal static CGuild* CGuild_CGuild(CGuild* a) => (CGuild*)ConstructRecord(a, 11);
    internal static CAchievement* CAchievement_CAchievement(CAchievement* a) => (CAchievement*)ConstructRecord(a, 12);
    internal static CInventoryItem* CInventoryItem_CInventoryItem(CInventoryItem* a) => (CInventoryItem*)ConstructRecord(a, 13);
    internal static CMap* CMap_CMap(CMap* a) => (CMap*)ConstructRecord(a, 14);
}
