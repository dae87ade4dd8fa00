/*
 * Shared static toolkit for gameplay code: it caches physics layer masks, holds fixed tuning
 * constants and screen-size shortcuts, and converts stored data to in-game forms and back. Level
 * helpers scale a base value by a level from 0 to 3. Star helpers translate between a packed star
 * code and three flags, and string helpers pack int arrays into slash-separated text and back.
 * Other helpers find child transforms, test rectangle overlap, map directions to rotations and
 * signs, and build resource or sprite names from an equipment type and number. Apart from the
 * lazily filled layer mask caches, no member keeps state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Serializable pair of points, so a start and an end position can be edited together in the
/// Inspector.
/// </summary>
[System.Serializable]
public class DoubleVector3
{
    public Vector3 Start;
    public Vector3 End;
}

public class Info : MonoBehaviour
{
    #region Layer
    /// <summary>
    /// Cached layer masks, where 0 marks a value not yet looked up. A layer missing from the
    /// project also gives a 0 mask, so that lookup runs again on every access.
    /// </summary>
    public static int colltype_bg = 0;
    public static int colltype_zombie = 0;
    public static int colltype_ignoreray = 0;

    public static int CollType_Bg
    {
        get
        {
            if (colltype_bg == 0)
                colltype_bg = LayerMask.GetMask(new string[] { "BG" });

            return colltype_bg;
        }
    }

    public static int CollType_Zombie
    {
        get
        {
            if (colltype_zombie == 0)
                colltype_zombie = LayerMask.GetMask(new string[] { "Zombie" });

            return colltype_zombie;
        }
    }

    public static int CollType_IgnoreRay
    {
        get
        {
            if (colltype_ignoreray == 0)
                colltype_ignoreray = LayerMask.GetMask(new string[] { "Ignore Raycast" });
            return colltype_ignoreray;
        }
    }

    public static int[] ClimbCheckValue = new int[]
    {
        2,  10,  20, 100, 200
    };
    #endregion

    #region Shortcut

    public static float FloorHeight = 1.5f;

    public static float ZombieUpdateStopDist = 7f;
    public static float ZombieHideDist = 24f;

    /// <summary>
    /// These are evaluated once, when the class is first used, so a later change in screen size or
    /// orientation is not reflected. A height of 1920 gives a half of 960 and a quarter of 480.
    /// </summary>
    public static int ScreenHeight_Half = (int)(Screen.height * 0.5f);
    public static int ScreenWidth_Half = (int)(Screen.width * 0.5f);

    public static int ScreenHeight_Quater = (int)(Screen.height * 0.25f);
    public static int ScreenWidth_Quater = (int)(Screen.width * 0.25f);

    public static int ChrCount = 1;
    public static int InvenTypeCount = 5;
    public static int StageLvCount = 4;
    public static int StageBlockCount = 6;
    public static int StageMaxCount = 41;
    public static int EquipCount = 5;
    public static int BonusMoney = 250;
    public static int Gacha_1_Price = 3000;
    public static int CashBoxValue = 4;

    public static int ItemMaxLv = 5;
    public static int ChargeStageLock = 3;

    public static int HammerGunLoadAmount = 15;
    public static float ArmorGunLoadTime = 15f;

    public static float AutoHealTime = 2f;

    /// <summary>
    /// The seconds value and the minutes value of each pair agree: 420 = 7 × 60 and 900 = 15 × 60,
    /// so changing one means changing the other.
    /// </summary>
    public static int AD_VideoTime_MoneyMul = 420;
    public static int AD_VideoTimeMinute_MoneyMul = 7;

    public static int AD_VideoTime_Reset = 900;
    public static int AD_VideoTimeMinute_Reset = 15;

    public static bool AutoMove = false;

    /// <summary>
    /// Adds a flat, level-scaled bonus to the base value. Level 2 with base 10 gives 10 + 8 + 15 =
    /// 33, and level 3 gives 10 + 21 + 20 = 51. Any level outside 0 to 3 returns 0, not the base
    /// value.
    /// </summary>
    public static int GetZombieLvPower( int _lv, int _value )
    {
        switch(_lv)
        {
        case 0:
            return _value;
        case 1:
            return _value + ( 2 * _lv ) + 10;
        case 2:
            return _value + ( 4 * _lv ) + 15;
        case 3:
            return _value + ( 7 * _lv ) + 20;
        }

        return 0;
    }

    /// <summary>
    /// Multiplies base hit points by 1, 3, 10 or 20 for levels 0 to 3, so base 50 at level 2 gives
    /// 500; other levels give 0.
    /// </summary>
    public static int GetZombieLvHp( int _lv, int _value )
    {
        switch(_lv)
        {
        case 0:
            return _value;
        case 1:
            return _value * 3;
        case 2:
            return _value * 10;
        case 3:
            return _value * 20;

        }

        return 0;
    }

    /// <summary>
    /// Scales the stage number by 1, 3, 7 or 15 for levels 0 to 3, so stage 4 at level 3 gives 60;
    /// other levels give 0.
    /// </summary>
    public static int GetNpcLvDef( int _lv, int _stage )
    {
        switch(_lv)
        {
        case 0:
            return _stage;
            
        case 1:
            return _stage * 3;
            
        case 2:
            return _stage * 7;
        case 3:
            return _stage * 15;
        }

        return 0;
    }

    /// <summary>
    /// Puts the transform at its parent's origin with no rotation and unit scale, all relative to
    /// the parent rather than world space.
    /// </summary>
    public static void TransformLocalReset(Transform _tm)
    {
        _tm.localPosition = Vector3.zero;
        _tm.localRotation = Quaternion.identity;
        _tm.localScale = Vector3.one;
    }

    /// <summary>
    /// Depth-first search through all descendants: each child is checked before its own children,
    /// and the first match in that order is returned. The root passed in is never compared itself,
    /// and null means no descendant has that name.
    /// </summary>
    public static Transform GetFindTm( string _name, Transform _tm )
    {
        Transform _tmData = null;

        for( int i = 0 ; i < _tm.childCount ; i ++ )
        {
            if( _tm.GetChild( i ).name.CompareTo( _name ) == 0 )
                return _tm.GetChild(i);

            _tmData = GetFindTm( _name, _tm.GetChild(i) );

            if( _tmData != null )
                return _tmData;
        }

        return null;
    }

    /// <summary>
    /// Right keeps the identity rotation and Left is a half turn about the Y axis. Up and Down are
    /// roughly quarter turns about Y in opposite directions, and any other value also gives
    /// identity.
    /// </summary>
    public static Quaternion GetRotationDir( EnumList.DIR _dir )
    {
        Quaternion _qua = Quaternion.identity;
        
        switch(_dir)
        {
        case EnumList.DIR.Left:
            _qua = new Quaternion(0, 1, 0, 0);
            break;
        case EnumList.DIR.Right:
            _qua = new Quaternion(0, 0, 0, 1);
            break;
        case EnumList.DIR.Up:
            _qua = new Quaternion(0, -0.7f, 0, 0.7f);
            break;
        case EnumList.DIR.Down:
            _qua = new Quaternion(0, 0.7f, 0, 0.7f);
            break;
        }

        return _qua;
    }

    /// <summary>
    /// Maps a height to a floor index from 0 to 5 by fixed thresholds. For example, y = 3.0 is not
    /// below 2.6 but is below 4.2, so it is floor 2; anything at 7.2 or above is floor 5.
    /// </summary>
    public static int GetFloorNum( float _y )
    {
        int _floor = 0;

        if( _y < 1.2f )
        {
            _floor = 0;
        }
        else if( _y < 2.6f )
        {
            _floor = 1;
        }
        else if( _y < 4.2f )
        {
            _floor = 2;
        }
        else if( _y < 5.6f )
        {
            _floor = 3;
        }
        else if( _y < 7.2f )
        {
            _floor = 4;
        }
        else
            _floor = 5;

        return _floor;
    }
    
    /// <summary>
    /// Returns the horizontal sign of a direction: -1 for Left and 1 for Right, swapped when
    /// _reverse is set. Up, Down and any other direction give 0 either way.
    /// </summary>
    public static int GetRaydirInt(EnumList.DIR _dir, bool _reverse = false)
    {
        if(_reverse)
        {
            if (_dir == EnumList.DIR.Left)
                return 1;
            else if (_dir == EnumList.DIR.Right)
                return -1;
        }
        else
        {
            if (_dir == EnumList.DIR.Left)
                return -1;
            else if (_dir == EnumList.DIR.Right)
                return 1;
        }

        return 0;
    }

    /// <summary>
    /// Absolute difference of two values, so (2, 5) and (5, 2) both give 3.
    /// </summary>
    public static float Distance(float _x, float _y)
    {
        float _float = _x - _y;

        if (_float < 0)
            _float = _float * -1;
        return _float;
    }
    #endregion


    public static Color GetColor(float _r, float _g, float _b)
    {
        // This factor is about 1/255, turning 0 to 255 channel values into Unity's 0 to 1 range,
        // so 243 gives about 0.953. Alpha keeps Color's default of 1.
        float _float = 0.00392156f;
        return new Color(_r * _float, _g * _float, _b * _float);
    }

    /// <summary>
    /// Unpacks a star code into three flags: 1 to 3 set one star each, 4 to 6 set a pair, and 7 and
    /// 8 both set all three. Code 0 or any unlisted value gives three false flags.
    /// </summary>
    public static bool[] GetStar_bool(int _starInfo)
    {
        bool[] _bool = new bool[3];

        switch( _starInfo )
        {
        case 0:

            break;
        case 1:
            _bool[0] = true;
            break;
        case 2:
            _bool[1] = true;
            break;
        case 3:
            _bool[2] = true;
            break;
        case 4:
            _bool[0] = true;
            _bool[1] = true;
            break;
        case 5:
            _bool[1] = true;
            _bool[2] = true;
            break;
        case 6:
            _bool[0] = true;
            _bool[2] = true;
            break;
        case 7:
            _bool[0] = true;
            _bool[1] = true;
            _bool[2] = true;
            break;
        case 8:
            _bool[0] = true;
            _bool[1] = true;
            _bool[2] = true;

            break;
        }

        return _bool;
    }

    /// <summary>
    /// Inverse of GetStar_bool for codes 0 to 7. All three flags give 7, so a stored 8 comes back
    /// as 7. The array must have at least three entries.
    /// </summary>
    public static int GetStar_Int(bool[] _starInfo)
    {
        if (!_starInfo[0] && !_starInfo[1] && !_starInfo[2])
            return 0;
        else if (_starInfo[0] && !_starInfo[1] && !_starInfo[2])
            return 1;
        else if (!_starInfo[0] && _starInfo[1] && !_starInfo[2])
            return 2;
        else if (!_starInfo[0] && !_starInfo[1] && _starInfo[2])
            return 3;
        else if (_starInfo[0] && _starInfo[1] && !_starInfo[2])
            return 4;
        else if (!_starInfo[0] && _starInfo[1] && _starInfo[2])
            return 5;
        else if (_starInfo[0] && !_starInfo[1] && _starInfo[2])
            return 6;
        else if (_starInfo[0] && _starInfo[1] && _starInfo[2])
            return 7;

        return 0;
    }

    /// <summary>
    /// Counts lit stars from a code, so 5 gives 2 and 8 gives 3; values outside 0 to 8 give 0.
    /// </summary>
    public static int GetStar_int_Count( int _n )
    {
        switch (_n)
        {
            case 0:
                return 0;

            case 1:
            case 2:
            case 3:
                return 1;

            case 4:
            case 5:
            case 6:
                return 2;

            case 7:
            case 8:
                return 3;

        }

        return 0;
    }

    /// <summary>
    /// Splits on '/' and parses each piece, so "3/0/12" gives {3, 0, 12}. int.Parse throws on any
    /// empty or non-numeric piece, which covers an empty input and a trailing slash.
    /// </summary>
    public static int[] GetStringToArray(string _data)
    {
        string[] _words = _data.Split('/');

        int[] _int = new int[_words.Length];

        for( int i = 0 ; i < _words.Length ; i ++ )
        {
            _int[i] = int.Parse(_words[i]);
        }

        return _int;
    }

    /// <summary>
    /// Inverse of GetStringToArray: {3, 0, 12} becomes "3/0/12", with a slash only between entries.
    /// An empty array gives an empty string.
    /// </summary>
    public static string GetArrayToString( int[] _data )
    {
        string _str = string.Empty;

        for( int i = 0 ; i < _data.Length ; i ++ )
        {
            _str += _data[i].ToString();

            if( i < _data.Length -1 )
                _str += "/";
        }

        return _str;
    }


    /// <summary>
    /// Axis-aligned overlap test that assumes each start corner is the lower-left and each end the
    /// upper-right. The strict comparisons count touching edges as overlap, so x ranges 0 to 2 and
    /// 2 to 4 return true.
    /// </summary>
    public static bool GetBoxColl(Vector2 _box1StartPoint, Vector2 _box1EndPoint, Vector2 _box2StartPoint, Vector2 _box2EndPoint)
    {
        if (_box1StartPoint.x > _box2EndPoint.x || _box1EndPoint.x < _box2StartPoint.x)
            return false;

        if (_box1StartPoint.y > _box2EndPoint.y || _box1EndPoint.y < _box2StartPoint.y)
            return false;

        return true;
    }

    /// <summary>
    /// Builds a Resources path from the inventory type and item number, with types 0 and 1 sharing
    /// the Gun assets; type 2, item 3 loads Info/Armor_3. Only character 0 sets a path. The cast
    /// gives null when nothing is found or the asset has another type.
    /// </summary>
    public static ItemInfo GetItemInfo(int _chrNum, int _invenType, int _itemNum)
    {
        string _path = string.Empty;

        switch( _chrNum )
        {
            case 0:
                switch( _invenType )
                {
                    case 0:
                    case 1:
                        _path = "Gun_" + _itemNum;
                        break;
                    case 2:
                        _path = "Armor_" + _itemNum;
                        break;
                    case 3:
                        _path = "Hammer_" + _itemNum;
                        break;
                    case 4:
                        _path = "Item_" + _itemNum;
                        break;
                }
                break;
            case 1:
                break;

        }
        return Resources.Load("Info/" + _path) as ItemInfo;
    }

    /// <summary>
    /// Sums the absolute axis differences (Manhattan distance), which avoids a square root and is
    /// never less than the straight-line distance: (0,0,0) to (3,4,0) gives 7 against 5.
    /// </summary>
    public static float FastDistance(Vector3 _pos1, Vector3 _pos2)
    {
        float _x = Mathf.Abs(_pos2.x - _pos1.x) ;
        float _y = Mathf.Abs(_pos2.y - _pos1.y);
        float _z = Mathf.Abs(_pos2.z - _pos1.z);
        
        return _x + _y + _z;
    }

    /// <summary>
    /// Both gun slots share one sprite name; an unlisted type gives an empty string.
    /// </summary>
    public static string GetItemTypeImgName(EnumList.EQUIPWEAPON _invenType)
    {
        switch (_invenType)
        {
            case EnumList.EQUIPWEAPON.Gun_0:
            case EnumList.EQUIPWEAPON.Gun_1:
                return "item_gun";

            case EnumList.EQUIPWEAPON.Armor:
                return "item_armor";

            case EnumList.EQUIPWEAPON.Hammer:
                return "item_hammer";

            case EnumList.EQUIPWEAPON.Item:
                return "item_etc";
        }

        return string.Empty;
    }

    public static string GetItemImgName(EnumList.EQUIPWEAPON _invenType, int _num)
    {
        switch (_invenType)
        {
            case EnumList.EQUIPWEAPON.Gun_0:
            case EnumList.EQUIPWEAPON.Gun_1:
                return "img_gun" + _num;

            case EnumList.EQUIPWEAPON.Armor:
                return "img_armor" + _num;

            case EnumList.EQUIPWEAPON.Hammer:
                return "img_hammer" + _num;

            case EnumList.EQUIPWEAPON.Item:
                return "img_item" + _num;
        }

        return string.Empty;
    }

    /// <summary>
    /// Picks the sprite for an upgrade row. For guns, armor and hammers, upgrade type 0 selects the
    /// first sprite and any other value selects the second. For Item the item number decides, and
    /// numbers outside 0 to 3 fall through to an empty string.
    /// </summary>
    public static string GetItemTypeImgName(EnumList.EQUIPWEAPON _invenType, int _upgreadType, int _itemNum)
    {
        switch (_invenType)
        {
            case EnumList.EQUIPWEAPON.Gun_0:
            case EnumList.EQUIPWEAPON.Gun_1:
                if (_upgreadType == 0)
                    return "img_up_attack0";
                else
                    return "img_up_bullet";
            case EnumList.EQUIPWEAPON.Armor:
                if (_upgreadType == 0)
                    return "img_up_hp";
                else
                    return "img_up_def";
            case EnumList.EQUIPWEAPON.Hammer:
                if (_upgreadType == 0)
                    return "img_up_attack1";
                else
                    return "common_25_exit";
            case EnumList.EQUIPWEAPON.Item:
                switch (_itemNum)
                {
                    case 0:
                        return "79";
                    case 1:
                        return "img_up_bullet";
                    case 2:
                        return "img_up_attack1";
                    case 3:
                        return "item_gun";
                }
                break;

        }
        return string.Empty;
    }


    /// <summary>
    /// The label text follows GetItemTypeImgName's choices case by case, with the same empty-string
    /// fallback.
    /// </summary>
    public static string GetItemTypeName(EnumList.EQUIPWEAPON _invenType, int _upgreadType, int _itemNum)
    {
        switch (_invenType)
        {
            case EnumList.EQUIPWEAPON.Gun_0:
            case EnumList.EQUIPWEAPON.Gun_1:
                if (_upgreadType == 0)
                    return "POWER";
                else
                    return "magazine";
            case EnumList.EQUIPWEAPON.Armor:
                if (_upgreadType == 0)
                    return "HP";
                else
                    return "DEF";
            case EnumList.EQUIPWEAPON.Hammer:
                if (_upgreadType == 0)
                    return "POWER";
                else
                    return "DOOR";
            case EnumList.EQUIPWEAPON.Item:
                switch (_itemNum)
                {
                    case 0:
                        return "HEAL";
                    case 1:
                        return "magazine";
                    case 2:
                        return "POWER";
                    case 3:
                        return "item_gun";
                    
                }
                break;

        }
        return string.Empty;
    }

    /// <summary>
    /// Colour for item numbers 0 to 6, with GetColor converting 0 to 255 values. Any other number
    /// gets mid grey (135, 135, 135).
    /// </summary>
    public static Color GetItemColor( int _itemNum )
    {
        switch(_itemNum)
        {
            case 0:
            return Color.red;
            
            case 1:
                return GetColor(243f, 117f, 58f);
            
            
            case 2:
           return Color.yellow;
            
            
            case 3:
            return Color.green;
            
            
            case 4:
            return Color.blue;
            
            case 5:
                return GetColor(42f, 54f, 92f);
            
            
            case 6:
            return GetColor(95, 0f, 255f);
        }
        return GetColor(135f, 135f, 135f);
    }

    /// <summary>
    /// Slot count per inventory type: 7 for each of types 0 and 1, 5 for types 2 and 3, 3 for type
    /// 4, and 4 for any other type.
    /// </summary>
    public static int GetInvenItemCount(int _invenType)
    {
        switch (_invenType)
        {
            case 0:
                return 7;
            case 1:
                return 7;
            case 2:
                return 5;
            case 3:
                return 5;
            case 4:
                return 3;

        }

        return 4;
    }
}
