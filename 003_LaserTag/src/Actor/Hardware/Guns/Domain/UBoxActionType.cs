/*
 * Action codes for a utility box, fixed by explicit numbers that leave gaps between groups, such
 * as 5 to 7 and 63 to 94. No member is 0, so default(UBoxActionType) and an unset field match no
 * name, and casting an unlisted integer also yields an unnamed value.
 */

namespace LaserTag.Actor.Hardware.Guns.Domain
{
    public enum UBoxActionType
    {
        RESPAWN = 1,
        MEDIC = 2,
        AMMO = 3,
        START_GAME = 4,

        BOMB_KILL = 8,

        GIVE_FLAG = 10,
        TAKE_FLAG = 11,

        SET_HEALTH = 12,
        ADD_HEALTH = 13,

        /// <summary>
        /// Each _forever code is its plain counterpart plus 2, for example SET_HEALTH 12 becomes 14
        /// and SET_ARMOR 18 becomes 20.
        /// </summary>
        SET_HEALTH_forever = 14,
        ADD_HEALTH_forever = 15,


        KING_OF_THE_HILL = 16,

        SET_ARMOR = 18,
        ADD_ARMOR = 19,

        SET_ARMOR_forever = 20,
        ADD_ARMOR_forever = 21,

        SET_PERKS = 22,
        SET_ATTACHMENTS = 23,

        /// <summary>
        /// These respawn codes, 25 to 41, list the guns in the same order as the SET codes 100 to
        /// 116. Each SET code is therefore its RESPAWN code plus 75, for example Battle_Rifle 25
        /// and 100.
        /// </summary>
        RESPAWN_Gun_Battle_Rifle = 25,
        RESPAWN_Gun_Burst_Rifle = 26,
        RESPAWN_Gun_Sniper = 27,
        RESPAWN_Gun_ShotGun = 28,
        RESPAWN_Gun_HeavyMachine_Gun = 29,
        RESPAWN_Gun_SMG = 30,
        RESPAWN_Gun_Assault_Laser = 31,
        RESPAWN_Gun_Battle_Cannon = 32,
        RESPAWN_Gun_Custom1 = 33,
        RESPAWN_Gun_Custom2 = 34,
        RESPAWN_Gun_Custom3 = 35,
        RESPAWN_Gun_Infected = 36,
        RESPAWN_Gun_ChargeRifle = 37,
        RESPAWN_Gun_LaserRifle = 38,
        RESPAWN_Gun_grenade_launcher = 39,
        RESPAWN_Flash_Bang_Launcher = 40,
        RESPAWN_Sticky_Grenades_Launcher = 41,

        /// <summary>
        /// Special bang codes run contiguously from 50 to 62, and each base code is one below its
        /// _SPLASH pair for flash bang, tear gas and shock stun.
        /// </summary>
        SPECIAL_BANG_ACTIVATE_FLASH_BANG = 50,
        SPECIAL_BANG_ACTIVATE_FLASH_BANG_SPLASH = 51,
        SPECIAL_BANG_ACTIVATE_TEAR_GAS = 52,
        SPECIAL_BANG_ACTIVATE_TEAR_GAS_SPLASH = 53,
        SPECIAL_BANG_ACTIVATE_SHOCK_STUN = 54,
        SPECIAL_BANG_ACTIVATE_SHOCK_STUN_SPLASH = 55,
        SPECIAL_BANG_ACTIVATE_TASER_STUN = 56,
        SPECIAL_BANG_ACTIVATE_PEPPER_SPRAY_STUN = 57,
        SPECIAL_BANG_ACTIVATE_CAPTURE = 58,
        SPECIAL_BANG_ACTIVATE_MELEE_KNOCKOUT = 59,
        SPECIAL_BANG_RESPAN = 60,
        SPECIAL_BANG_AMMO = 61,
        SPECIAL_BANG_LOCAL_DAMAGE = 62,

        ACTIVATE_BOMB = 95,
        SET_PRI_Gun_from_server = 96,
        RESPAWN_PRI_Gun_from_server = 97,
        SET_Gun_from_server = 98,
        RESPAWN_Gun_from_server = 99,
        SET_Gun_Battle_Rifle = 100,
        SET_Gun_Burst_Rifle = 101,
        SET_Gun_Sniper = 102,
        SET_Gun_ShotGun = 103,
        SET_Gun_HeavyMachine_Gun = 104,
        SET_Gun_SMG = 105,
        SET_Gun_Assault_Laser = 106,
        SET_Gun_Battle_Cannon = 107,
        SET_Gun_CustomGun1 = 108,
        SET_Gun_CustomGun2 = 109,
        SET_Gun_CustomGun3 = 110,
        SET_Gun_Infected = 111,
        SET_Gun_ChargeRifle = 112,
        SET_Gun_LaserRifle = 113,
        SET_Gun_grenade_launcher = 114,
        SET_Flash_Bang_Launcher = 115,
        SET_Sticky_Grenades_Launcher = 116,

        UNLOCK_ADMIN = 118,

        TARGET_POINT_HIT_BOX = 119,
        TARGET_POINT_BOX = 120,

        COVER = 121,
        IAM_ENEMY = 122,
        SEARCH_ENEMY = 123,

        BASE_PONG = 124,
        PING = 125,
        PONG = 126
    }
}
