/*
 * Calls the game's native store functions directly on raw records and checks both the store and
 * the rows of the test MySQL database. xUnit builds a new instance for each test, so every test
 * runs between the StartGame in the constructor and the ShutdownGame in Dispose. Records are
 * allocated with Module1.@new at a fixed size and constructed in place. Their fields are read and
 * written at fixed byte offsets.
 */
using System;
using MySqlConnector;
using Xunit;

/// <summary>
/// The game's stores against the test database, called as MainForm calls them.
/// </summary>
public unsafe class GameDatabaseTests : IDisposable
{
    public GameDatabaseTests() => Module1.StartGame();

    public void Dispose() => Module1.ShutdownGame();

    /// <summary>
    /// Reads the store pointer held at the given byte offset into the game object.
    /// </summary>
    static void* Store(int offset) => *(void**)((byte*)Module1.GetGame() + offset);

    /// <summary>
    /// Counts the rows with this ID over the game's open connection: 1 means the row exists, 0 that
    /// it is gone.
    /// </summary>
    static long Rows(string table, int id)
    {
        using (var command = new MySqlCommand($"SELECT COUNT(*) FROM `{table}` WHERE `ID` = @ID", Module1.connection))
        {
            command.Parameters.AddWithValue("@ID", id);
            return Convert.ToInt64(command.ExecuteScalar());
        }
    }

    [Fact]
    public void AddWithIdZeroGetsTheIdTheDatabaseAssigns()
    {
        var character = Module1.CCharacterObj_CCharacterObj((CCharacterObj*)Module1.@new(384u), 1);
        *(int*)((byte*)character + 36) = 0;
        Module1.CharactersStore_AddItem(Store(140), character);
        int id = *(int*)((byte*)character + 36);
        Assert.NotEqual(0, id);
        Assert.Equal(1, Rows("Characters", id));
        // Find returns the very record that was added, not a copy.
        Assert.True(Module1.Store_Find(Store(140), id) == character);
    }

    [Fact]
    public void AddWithAGivenIdKeepsIt()
    {
        var map = Module1.CMap_CMap((CMap*)Module1.@new(56u));
        *(int*)((byte*)map + 4) = 7001;
        Module1.MapsStore_AddItem(Store(176), map);
        Assert.Equal(7001, *(int*)((byte*)map + 4));
        Assert.Equal(1, Rows("Maps", 7001));
        // Removes the row so the fixed ID 7001 is free again for the next run.
        Module1.MapsStore_RemoveItem(Store(176), 7001);
    }

    [Fact]
    public void RemoveDeletesTheRowAndTheRecord()
    {
        var guild = Module1.CGuild_CGuild((CGuild*)Module1.@new(32u));
        Module1.GuildsStore_AddItem(Store(188), guild);
        // The ID is read after AddItem, which fills it in.
        int id = *(int*)((byte*)guild + 4), size = Module1.Store_GetSize(Store(188));
        Module1.GuildsStore_RemoveItem(Store(188), id);
        Assert.Equal(0, Rows("Guilds", id));
        Assert.True(Module1.Store_Find(Store(188), id) == null);
        Assert.Equal(size - 1, Module1.Store_GetSize(Store(188)));
    }

    [Fact]
    public void ASavedRecordReadsBackAfterAReload()
    {
        var template = Module1.CMobTemplate_CMobTemplate((CMobTemplate*)Module1.@new(192u));
        Module1.MobTemplatesStore_AddItem(Store(160), template);
        int id = Module1.GetID(template);
        // One string is longer than 15 characters and one is shorter, so both long and inline
        // std::string storage go through save and load.
        Module1.SetString((std.@string*)((byte*)template + 8), "A mob template named past fifteen");
        Module1.SetString((std.@string*)((byte*)template + 168), "Affil");
        Module1.SetMovementSpeed(template, 2.5f);
        Module1.SetHealthMax(template, 321);
        Module1.Store_SaveItem(Store(160), template);
        // Restarting the game reloads the stores, so Find returns the record as read back from the
        // database.
        Module1.ShutdownGame();
        Module1.StartGame();
        var loaded = (CMobTemplate*)Module1.Store_Find(Store(160), id);
        Assert.Equal("A mob template named past fifteen", Module1.GetString((std.@string*)((byte*)loaded + 8)));
        Assert.Equal("Affil", Module1.GetString((std.@string*)((byte*)loaded + 168)));
        Assert.Equal(2.5f, Module1.GetMovementSpeed(loaded));
        Assert.Equal(321, Module1.GetHealthMax(loaded));
    }
}
