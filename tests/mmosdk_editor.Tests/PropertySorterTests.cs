/*
 * Checks the order in which the property converter of CCharacterProp lists the properties the grid
 * shows.
 */
using System.ComponentModel;
using System.Linq;
using Xunit;

public class PropertySorterTests
{
    [Fact]
    public void GridOrderIsUnorderedFirstThenPropertyOrderThenName()
    {
        var names = TypeDescriptor.GetConverter(typeof(CCharacterProp))
            .GetProperties(null, new CCharacterProp(), new System.Attribute[] { new BrowsableAttribute(true) })
            .Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();

        // Dirty has no PropertyOrder (order 0); ID and Name share order 1 in two categories.
        Assert.Equal(new[] { "Dirty", "ID", "Name", "Level", "MapId" }, names.Take(5).ToArray());
        // Where keeps the listed order, so this checks only that Bag4 comes before Bag5.
        Assert.Equal(new[] { "Bag4", "Bag5" }, names.Where(n => n == "Bag4" || n == "Bag5").ToArray());
    }
}
