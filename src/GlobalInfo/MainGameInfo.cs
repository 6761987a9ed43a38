/*
 * Holds the game's shared state as static fields that every script reads and writes directly, with
 * no locking or ownership rules. Static values outlive scene loads, so LoadingBehaviour.Reset puts
 * most of them back to their starting values before each mission, while fields it skips, such as
 * currentMission, soundFlag and score, carry over.
 */
using UnityEngine;

namespace GlobalInfo
{
		public static class MainGameInfo
		{
				public static float chHor_Speed;//角色左右瞄准的速度
				public static float chVer_Speed;//角色上下瞄准的速度
				public static float scrHor_Speed;
				public static float scrVer_Speed;

				/// <summary>
				/// Signed vertical aim angle in degrees, written by PlayerBehaviour.LateUpdate:
				/// positive when the aimed point is above the muzzle, negative when below.
				/// </summary>
				public static float m4_vertAngle;
				public static float whiteEagle_vertAngle;


				/// <summary>
				/// Starts at 100; OnDamage subtracts from it and a health pickup adds 10, and
				/// neither place caps it.
				/// </summary>
				public static float health = 100;

				public static float gameTime;//游戏时间
				public static float distanceToTarget;//角色距离目标的距离

				public static bool fireLaunchedFlag;//m134机枪开火标志
				public static bool pauseFlag;//游戏暂停标志
				public static bool aimFlag;//角色瞄准标志
				public static bool shotPeriod;//角色射击周期标志
				public static bool sitFlag;//角色做掩护动作时标志
				public static bool reloading;//换弹标志
				public static bool clearEnemies;//清除敌人标志
				public static bool vehicleExplosionFlag;//军事车爆炸标志
				public static bool meleeAttackingFlag;//近身攻击标志
				public static bool animActionFlag;//在与地面相遇动画触发时的标志
				public static bool levelComplete;//关卡完成标志
				public static bool levelFail;//关卡失败标志
				public static bool switchWeapon;
				public static bool aimReady;//ui中是否显示aim标志位
				public static bool specialCam; //专用瞄准相机标志位
				public static bool autoAim;
				public static bool readyToShot;
				public static bool inSecArea;	//隐藏区域标志位
		
				public static Vector2 crossHair_Pos;
				public static int bulletCounter;//子弹计数器
				public static int grenadeCount;//手雷计数器
				public static int currentBulletCount;//当前子弹数量
				public static int currentGrenadeCount;//当前手雷数量
				/// <summary>
				/// Zero-based mission index set by the level select buttons and read by
				/// LoadingBehaviour to pick the scene.
				/// </summary>
				public static int currentMission;
				public static int destroyedVehicleCount;//当前毁灭的车辆数量
				public static int maxLevelIndex;//游戏开发过程中实际用的关卡数量

				public static Vector3 targetPos;//扔手雷时，射手枪的控制目标
				public static Vector3 aimedPos;

				public static WeaponType currentWeaponType;

				public static float score;

				public static bool isInTrigger;//是否进入游戏中枪的UI按键区域标志位
				public static bool soundFlag = true;
				public static bool musicFlag = true;

				public static float m4_Health_Damage = 3f;
				public static float ak_Health_Damage = 2.5f;
				public static float white_Health_Damage = 10f;
				public static float grenade_Health_Damage = 100f;
		}
}
