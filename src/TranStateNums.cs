/// <summary>
/// Список признаков состояний туториала.
/// </summary>
public enum TranStateNums 
{
    /// <summary>
    /// Members take implicit values from their position, so NONE is 0 and each trailing comment
    /// shows its member's value; the last member, WHARF_END, is 84.
    /// </summary>
    NONE,
    
    TRAIN_FOLLOW,   //1
    MOB_FOLLOW,     //2
    COMIX_HI,       //3
    COMIX_1,        //4
    COMIX_COME,     //5
    COMIX_2,        //6
    COMIX_JAMES,    //7
    COMIX_3,        //8
    COMIX_LEAVE,    //9
    HELLO,          //10

    HARVEST_1,       //11
    HARVEST_2,       //12
    HARVEST_3,       //13

    PLANTSEED_1,     //14
    PLANTSEED_2,     //15
    PLANTSEED_3,     //16

    /// <summary>
    /// BAKE_2 to BAKE_4 are declared before BAKE_1A to BAKE_1C, so their values (17 to 19) are
    /// lower than those of the 1A to 1C steps (20 to 22), and comparing values does not follow the
    /// name suffixes.
    /// </summary>
    BAKE_2,             //17
    BAKE_3,             //18
    BAKE_4,             //19

    BAKE_1A,        //20
    BAKE_1B,        //21
    BAKE_1C,        //22

    LEVELUP_1,      //23
    
    PET_1,          //24
    PET_2,          //25
    PET_3,          //26

    PETBUY_1,       //27
    PETBUY_2,       //28
    PETBUY_3,       //29
    PETBUY_4,       //30
    
    FEED_1,         //31
    FEED_2,         //32
    FEED_3,         //33

    LEVELUP_2,      //34

    BUILD_1,        //35
    BUILD_2,        //36
    BUILD_3,        //37
    BUILD_4,        //38

    BOOST_1,        //39
    BOOST_2,        //40

    LEVELUP_3,       //41

    FLOWERS_1,      //42
    FLOWERS_2,      //43
    FLOWERS_3,      //44
    FLOWERS_4,       //45

    VILLA_1,        //46
    VILLA_2,        //47
    VILLA_3,        //48
    VILLA_4,        //49
    VILLA_5,        //50
    
    CARRIER_1,      //51
    CARRIER_2,      //52
    CARRIER_3,      //53
    CARRIER_4,       //54

    VILLA_6,        //55

    VILLA_7,        //56
    VILLA_7A,       //57
    
    VILLA_8,        //58
    VILLA_9,        //59

    HIREJAMES_1,    // 60
    HIREJAMES_2,    // 61
    HIREJAMES_3,    // 62
    HIREJAMES_4,    // 63
    HIREJAMES_5,    // 64

    CAR_0,          // 65
    CAR_1,          // 66
    CAR_2,          // 67
    CAR_3,          // 68
    CAR_4,          // 69
    CAR_5,          // 70

    MOB_1,          // 71
    MOB_2,          // 72
    MOB_3,          // 73
    MOB_4,          // 74
    MOB_5,          // 75

    END_FIRST_TRANING_BYE, //76
    END_FIRST_TRANING, //77

    /// <summary>
    /// The fail states come after the end-of-training states, so they hold values 78 to 81 rather
    /// than sitting next to the steps whose names they share.
    /// </summary>
    HARVEST_FAIL,   //78
    PLANTSEED_FAIL, //79

    PET_FAIL,       //80
    FEED_FAIL,       //81

    TRANLOAD,       //82
    WHARF_TRAINING, //83
    /// <summary>
    /// Adding a member after WHARF_END leaves every existing value unchanged; inserting one earlier
    /// shifts all later values by one and makes the trailing numbers wrong.
    /// </summary>
    WHARF_END       //84

}
