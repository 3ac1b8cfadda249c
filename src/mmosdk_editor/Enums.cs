
// The enums the property grid shows (the M ones) and the native ones the records hold. Each
// native/managed pair has the same numbers, so a value casts straight from one to the other.
public enum EAccessLevelM { Player, GameMaster, Admin }
public enum EClassTypeM { Warrior, Mage, Priest, Rogue }
public enum EEnchantTypeM { None, Fire, Frost, Poison }
public enum EGenderTypeM { Male, Female }
public enum EItemQualityM { Poor, Common, Uncommon, Rare, Epic }
public enum EItemSlotM { None, Head, Chest, Legs, Feet, Hands, MainHand, OffHand, Bag }
public enum EItemTypeM { Misc, Weapon, Armor, Container, Consumable, Quest }
public enum EMobTypeM { Normal, Elite, Boss }
public enum EPassiveTypeM { Decoration, Tree, Rock, Building }
public enum ERaceTypeM { Human, Elf, Dwarf, Orc }
public enum ESpellM { None, Attack, Heal }
public enum ESpellTypeM { Melee, Ranged, Magic, Heal }

public enum EClassType { Warrior, Mage, Priest, Rogue }
public enum EMobType { Normal, Elite, Boss }
public enum EPassiveType { Decoration, Tree, Rock, Building }
public enum ESpellType { Melee, Ranged, Magic, Heal }
public enum EEnchantType { None, Fire, Frost, Poison }
