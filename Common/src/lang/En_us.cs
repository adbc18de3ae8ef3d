/*
 * Holds a fixed table of user-interface text, mapping an English key to the string to display.
 * Most values repeat the English text, then add a line break and a Chinese line. A few values,
 * such as those for "Profile" or "Event Table", are only the English text. The key text is matched
 * exactly, so callers must pass it as written here, including punctuation, capitals and any "@0"
 * token.
 */
using System;
using System.Collections.Generic;

namespace Common.lang
{
    /// <summary>
    /// The class has no methods and no instances; its single static field is filled once, by the
    /// type initializer, before the class is first used. If that initializer throws, for example on
    /// a repeated key, the runtime reports a TypeInitializationException on that first use, and
    /// later uses of En_us keep failing the same way.
    /// </summary>
    public static class En_us
    {
		/// <summary>
		/// The collection initializer calls Add once for each pair, so a repeated key throws
		/// ArgumentException while the type initializes. It does not overwrite the earlier entry.
		/// The default comparer is ordinal and case-sensitive, so "food" and "Food" would be
		/// different keys. Reading a missing key through the indexer throws KeyNotFoundException,
		/// while TryGetValue returns false. Keys written as "Combat\'s" in a regular string contain
		/// a plain apostrophe, the same character the verbatim values hold. The line break in each
		/// verbatim value is whatever line ending the source file uses, either CRLF or LF. The
		/// field is public, not readonly, and the dictionary is mutable. Any code can therefore add
		/// entries or replace the table, and a Dictionary supports concurrent reads only while
		/// nothing writes to it.
		/// </summary>
		public static Dictionary<String, String> Default = new Dictionary<String, String>() {
			{"Profile","Profile"},
				{"Backup","Backup"},
				{"Events","Events"},
				{"Statistics","Statistics"},
				{"More","More"},
				{"Nickname",@"Nickname
昵称"},
				{"Your character will see this Name.",@"Your character will see this Name.
你的玩家会看到这个名字。"},
				{"Theme Color",@"Theme Color
主题色"},
				{"Your Level",@"Your Level
你的等级"},
				{"Your Renown",@"Your Renown
你的名望"},
				{"Your Castle Level",@"Your Castle Level
你的要塞等级"},
				{"Your Crop Yield",@"Your Crop Yield
你的资源产量"},
				{"Your Wood Production Per Hour @0",@"Your Wood Production Per Hour @0
每小时木头生产量@0"},
				{"Your Food Production Per Hour @0",@"Your Food Production Per Hour @0
每小时食物生产量@0"},
				{"Total Power",@"Total Power
总战力"},
				{"Your Combat\'s Power",@"Your Combat's Power
您的战斗力"},
				{"Number of Fiefs",@"Number of Fiefs
领地数量"},
				{"Your Alliance",@"Your Alliance
您的联盟"},
				{"Role",@"Role
角色"},
				{"Your Alliance\'s Role",@"Your Alliance's Role
你的联盟的角色"},
				{"Last Online",@"Last Online
最后一次上线"},
				{"Your most recent online time.",@"Your most recent online time.
您最近的在线时间。"},
				{"Event Table","Event Table"},
				{"Your recent events will be displayed in the table below.",@"Your recent events will be displayed in the table below.
最近的事件将显示在下表中。"},
				{"Refresh",@"Refresh
刷新"},
				{"Refresh recent event history",@"Refresh recent event history
刷新最近的事件历史"},
				{"Event Details",@"Event Details
活动详情"},
				{"You will receive reward for each event.",@"You will receive reward for each event.
每个事件你都会获得奖励。"},
				{"Level Progress",@"Level Progress
等级进度"},
				{"Your events won are too few, expand your army to be able to win more events.",@"Your events won are too few, expand your army to be able to win more events.
你赢得的事件太少，扩大你的军队，以便赢得更多的事件。"},
				{"Your @0 is declining",@"Your @0 is declining
您的@0正在下降"},
				{"The difference between your castle level and the average home level of other players is too large.",@"The difference between your castle level and the average home level of other players is too large.
你的堡垒水平和其他玩家的家庭平均水平之间的差异太大了。"},
				{"Your pon level is too low",@"Your pon level is too low
你的pon水平太低了"},
				{"You don\'t have your own fief",@"You don't have your own fief
你没有自己的领地"},
				{"You are not in alliance",@"You are not in alliance
你不在联盟"},
				{"You have never been online before",@"You have never been online before
您以前从未在线"},
				{"Success in raids on P2/P3, up to 15,000 / h base crop and gold",@"Success in raids on P2/P3, up to 15,000 / h base crop and gold
成功的侵略P2/ P3，高达15000 / h基本作物和黄金"},
				{"Failed raids occasionally",@"Failed raids occasionally
突袭偶尔失败"},
				{"Success in raids on P1 Public cities, up to 5,000 / h base crop and gold per city",@"Success in raids on P1 Public cities, up to 5,000 / h base crop and gold per city
在P1公共城市袭击获得成功，每个城市最多5 000 / h的基础作物和黄金"},
				{"Failed in raids on P1 Public cities",@"Failed in raids on P1 Public cities
在P1公共城市突袭失败"},
				{"Plunder List:",@"Plunder List:
掠夺列表："},
				{"Captured enemy fiefs or occupied vacant fiefs",@"Captured enemy fiefs or occupied vacant fiefs
占领敌人的采邑或占用空闲的采邑"},
				{"Together with others to destroy fiefs",@"Together with others to destroy fiefs
与他人一起破坏采邑"},
				{"NEW villages or Fiefs Internal battle",@"NEW villages or Fiefs Internal battle
新建村落或采邑内部战斗"},
				{"Basic Level",@"Basic Level
基本水平"},
				{"Level 4",@"Level 4
4级"},
				{"Level 8",@"Level 8
8级"},
				{"Level 16",@"Level 16
16级"},
				{"Level 24",@"Level 24
24级"},
				{"Level 32",@"Level 32
32级"},
				{"Level 40",@"Level 40
40级"},
				{"Level 48",@"Level 48
48级"},
				{"Level 56",@"Level 56
第56级"},
				{"Level 64",@"Level 64
64级"},
				{"Level 80",@"Level 80
80级"},
				{"Level 96",@"Level 96
96级"},
				{"Level 112",@"Level 112
级别112"},
				{"Level 128",@"Level 128
128级"},
				{"Level 144",@"Level 144
144级"},
				{"Level 160",@"Level 160
160级"},
				{"Level 163",@"Level 163
163级"},
				{"Level 165",@"Level 165
第165章"},
				{"Level 168",@"Level 168
168级"},
				{"Level 170",@"Level 170
第170章"},
				{"Level 172",@"Level 172
172级"},
				{"Level 175",@"Level 175
第175章"},
				{"Level 178",@"Level 178
178级"},
				{"Level 180",@"Level 180
180级"},
				{"Level 183",@"Level 183
183级"},
				{"Level 185",@"Level 185
185级"},
				{"food",@"food
食物"},
				{"Stone",@"Stone
石头"},
				{"stealing",@"stealing
盗窃"},
				{"Collection",@"Collection
收集"},
				{"Growth",@"Growth
生长"},
				{"Research",@"Research
研究"},
				{"Military",@"Military
军事的"},
				{"Total Troops",@"Total Troops
总兵力"},
				{"Colonize",@"Colonize
殖民化"},
				{"Barefoot Spearman",@"Barefoot Spearman
赤脚矛手"},
				{"Horde Spearman",@"Horde Spearman
部落奥术师"},
				{"Gray Spearman",@"Gray Spearman
灰矛手"},
				{"Militia Spearman",@"Militia Spearman
民兵矛手"},
				{"Strange Spearman",@"Strange Spearman
奇怪的矛手"},
				{"Wooden Spearman",@"Wooden Spearman
木矛手"},
				{"Bronze Spearman",@"Bronze Spearman
青铜矛手"},
				{"Uncultivated Spearman",@"Uncultivated Spearman
未开垦的矛手"},
				{"Barbarian Spearman",@"Barbarian Spearman
野蛮矛手"},
				{"Shepherd Boy",@"Shepherd Boy
牧羊男孩"},
				{"Heavy Spearman",@"Heavy Spearman
重矛手"},
				{"Spear Guard",@"Spear Guard
矛兵"},
				{"Iron Spearman",@"Iron Spearman
铁矛手"},
				{"Spearman Captain",@"Spearman Captain
矛手队长"},
				{"Pikeman Baron",@"Pikeman Baron
矛男男爵"},
				{"Shock Spearman",@"Shock Spearman
冲击Spearman"},
				{"Bare Bladesman",@"Bare Bladesman
光叶片"},
				{"Horde Bladesman",@"Horde Bladesman
部落刀手"},
				{"Gray Bladesman",@"Gray Bladesman
灰叶师"},
				{"Militia Bladesman",@"Militia Bladesman
民兵刀片"},
				{"Strange Bladesman",@"Strange Bladesman
奇怪的刀片师"},
				{"Wooden Swordsman",@"Wooden Swordsman
木剑士"},
				{"Bronze Swordsman",@"Bronze Swordsman
青铜剑士"},
				{"Uncultivated Swordsman",@"Uncultivated Swordsman
无人剑客"},
				{"Barbarian Swordsman",@"Barbarian Swordsman
野蛮剑客"},
				{"Wandering Swordsman",@"Wandering Swordsman
流浪剑士"},
				{"Archer Swordsman",@"Archer Swordsman
弓箭剑士"},
				{"Shield Bearer",@"Shield Bearer
盾"},
				{"Steel Swordsman",@"Steel Swordsman
钢剑手"},
				{"Elite Guard",@"Elite Guard
精锐卫队"},
				{"Lord of Swords",@"Lord of Swords
剑领主"},
				{"True Knight",@"True Knight
真正骑士"},
				{"Bare Archer",@"Bare Archer
裸体弓箭手"},
				{"Horde Archer",@"Horde Archer
部落弓箭手"},
				{"Gray Archer",@"Gray Archer
灰弓箭手"},
				{"Militia Archer",@"Militia Archer
民兵弓箭手"},
				{"Strange Archer",@"Strange Archer
奇怪的弓箭手"},
				{"Forest Hunter",@"Forest Hunter
森林猎人"},
				{"Hunter-archer",@"Hunter-archer
猎手"},
				{"Uncultivated Archer",@"Uncultivated Archer
未开垦的弓箭手"},
				{"Barbarian Archer",@"Barbarian Archer
野蛮弓箭手"},
				{"Bowman",@"Bowman
弓箭手"},
				{"Iron Archer",@"Iron Archer
铁弓箭手"},
				{"Heavy Bowman",@"Heavy Bowman
重弓箭手"},
				{"Steel Bowman",@"Steel Bowman
钢弓箭手"},
				{"Bowman Captain",@"Bowman Captain
弓箭手队长"},
				{"Mystic Bowman",@"Mystic Bowman
神秘弓箭手"},
				{"Range Lord",@"Range Lord
范围Lord"},
				{"Sage Archer",@"Sage Archer
圣弓箭手"},
				{"Ogre",@"Ogre
食人魔"},
				{"Brown Pikeman",@"Brown Pikeman
棕色长矛手"},
				{"Opium Farmer",@"Opium Farmer
鸦片农民"},
				{"Vegetable Vendor",@"Vegetable Vendor
蔬菜供应商"},
				{"Merchant",@"Merchant
商人"},
				{"Rogue",@"Rogue
恶棍"},
				{"Highwayman",@"Highwayman
公路劫匪"},
				{"Desperado",@"Desperado
亡命之徒"},
				{"Gambler",@"Gambler
赌徒"},
				{"Clown",@"Clown
小丑"},
				{"Bandit",@"Bandit
强盗"},
				{"Master of Theives",@"Master of Theives
小偷大师"},
				{"Ninja",@"Ninja
忍着"},
				{"Lord of Plunder",@"Lord of Plunder
掠夺王子"},
				{"Noble Swordsman",@"Noble Swordsman
高尚的剑术家"},
				{"Vassal Swordsman",@"Vassal Swordsman
附庸剑客"},
				{"Standard Swordsman",@"Standard Swordsman
标准击剑手"},
				{"Swordsman Lieutenant",@"Swordsman Lieutenant
剑士中尉"},
				{"Royal Swordsman",@"Royal Swordsman
皇家剑客"},
				{"Golden Swordsman",@"Golden Swordsman
金剑客"},
				{"Imperial Swordsman",@"Imperial Swordsman
帝国剑士"},
				{"Seafarer Swordsman",@"Seafarer Swordsman
海员剑客"},
				{"Stout Swordsman",@"Stout Swordsman
壮剑士"},
				{"Light Axeman",@"Light Axeman
光斧人"},
				{"Elite Lancer",@"Elite Lancer
精英骑兵"},
				{"Noble Knight",@"Noble Knight
高贵的骑士"},
				{"Lancer Champion",@"Lancer Champion
冠军"},
				{"Bodyguard Royal",@"Bodyguard Royal
皇家保镖"},
				{"Holy Warrior",@"Holy Warrior
神圣战士"},
				{"Warrior Warlord",@"Warrior Warlord
战士军阀"},
				{"Berserker",@"Berserker
狂战士"},
				{"Berserk Avenger",@"Berserk Avenger
狂暴复仇者"},
				{"Knight Captain",@"Knight Captain
骑士队长"},
				{"Knight Baron",@"Knight Baron
骑士男爵"},
				{"Spy",@"Spy
间谍"},
				{"Royal Pikeman",@"Royal Pikeman
皇家矛兵"},
				{"Elite Nobility",@"Elite Nobility
精英贵族"},
				{"Golden Pikeman",@"Golden Pikeman
高尔顿·派特曼"},
				{"Pikeman Lieutenant",@"Pikeman Lieutenant
长矛手中尉"},
				{"Imperial Pikeman",@"Imperial Pikeman
帝国矛兵"},
				{"Plague Pikeman",@"Plague Pikeman
瘟疫矛兵"},
				{"Ronin Swordsman",@"Ronin Swordsman
Ronin剑客"},
				{"Horde Protector",@"Horde Protector
部落护法"},
				{"Horde Ravager",@"Horde Ravager
部落劫掠者"},
				{"Horde Crusher",@"Horde Crusher
部落碎骨"},
				{"Horde Ripper",@"Horde Ripper
部落开膛手"},
				{"Horde Reaver",@"Horde Reaver
部落劫掠"},
				{"Horde Avenger",@"Horde Avenger
部落复仇者"},
				{"Horde Thug",@"Horde Thug
部落暴徒"},
				{"Horde Outlaw",@"Horde Outlaw
部落歹徒"},
				{"Bare Marksman",@"Bare Marksman
光标"},
				{"Horde Marksman",@"Horde Marksman
部落神枪手"},
				{"Militia Marksman",@"Militia Marksman
民兵神枪手"},
				{"Strange Marksman",@"Strange Marksman
奇怪的神枪手"},
				{"Wooden Marksman",@"Wooden Marksman
木制神枪手"},
				{"Bronze Marksman",@"Bronze Marksman
青铜神枪手"},
				{"Iron Crossbow",@"Iron Crossbow
铁Crossbow"},
				{"Steel Crossbow",@"Steel Crossbow
钢弩"},
				{"Stone Thrower",@"Stone Thrower
石头投手"},
				{"Catapulteer Sergeant",@"Catapulteer Sergeant
Catapulteer中士"},
				{"Catapulteer Baron",@"Catapulteer Baron
Catapulteer男爵"},
				{"Bare Mounted Archer",@"Bare Mounted Archer
裸骑弓箭手"},
				{"Horde Mounted Archer",@"Horde Mounted Archer
部落骑射"},
				{"Gray Mounted Archer",@"Gray Mounted Archer
灰马弓箭手"},
				{"Militia Mounted Archer",@"Militia Mounted Archer
民兵骑马弓箭手"},
				{"Strange Mounted Archer",@"Strange Mounted Archer
奇怪的骑马弓箭手"},
				{"Wooden Mounted Archer",@"Wooden Mounted Archer
木马弓箭手"},
				{"Bronze Mounted Archer",@"Bronze Mounted Archer
青铜骑马弓箭手"},
				{"Budding Mounted Archer",@"Budding Mounted Archer
含苞待放的骑马弓箭手"},
				{"Barbarian Horse Archer",@"Barbarian Horse Archer
野蛮弓箭手"},
				{"Mounted Scout",@"Mounted Scout
骑马侦察兵"},
				{"Mounted Rider",@"Mounted Rider
骑马骑手"},
				{"Iron Mounted Archer",@"Iron Mounted Archer
铁马弓箭手"},
				{"Heavy Horse Archer",@"Heavy Horse Archer
重马弓箭手"},
				{"Steel Mounted Archer",@"Steel Mounted Archer
钢骑马弓箭手"},
				{"Horse Archer Captain",@"Horse Archer Captain
马弓箭手队长"},
				{"Riding Archer Baron",@"Riding Archer Baron
骑弓箭手男爵"},
				{"Bare Horse Rider",@"Bare Horse Rider
裸露骑手"},
				{"Horde Horse Rider",@"Horde Horse Rider
兽人骑手"},
				{"Gray Horse Rider",@"Gray Horse Rider
灰马骑手"},
				{"Militia Horse Rider",@"Militia Horse Rider
民兵骑士"},
				{"Strange Horse Rider",@"Strange Horse Rider
奇怪的骑手"},
				{"Wooden Horse Rider",@"Wooden Horse Rider
木马骑手"},
				{"Bronze Horse Rider",@"Bronze Horse Rider
青铜骑手"},
				{"Budding Horse Rider",@"Budding Horse Rider
含苞待放"},
				{"Barbarian Horse Rider",@"Barbarian Horse Rider
野蛮骑手"},
				{"Iron Horse Rider",@"Iron Horse Rider
铁骑"},
				{"Heavy Horse Rider",@"Heavy Horse Rider
重型骑手"},
				{"Steel Horse Rider",@"Steel Horse Rider
钢马骑手"},
				{"Golden Horse Rider",@"Golden Horse Rider
金马骑手"},
				{"Horse Rider Captain",@"Horse Rider Captain
马骑手队长"},
				{"Cavalry Baron",@"Cavalry Baron
骑兵男爵"},
				{"Knight Rider",@"Knight Rider
骑士骑手"},
				{"Legendary Warrior",@"Legendary Warrior
传奇战士"},
				{"Straw Archer",@"Straw Archer
草弓箭手"},
				{"Wooden Sock",@"Wooden Sock
木袜"},
				{"Straw Knight",@"Straw Knight
稻草骑士"},
				{"Wooden Shield",@"Wooden Shield
木盾"},
				{"Wooden Sword",@"Wooden Sword
木剑"},
				{"Wooden Bow",@"Wooden Bow
木弓"},
				{"Gray Spear",@"Gray Spear
灰矛"},
				{"Gray Blade",@"Gray Blade
灰色叶片"},
				{"Gray Arrow",@"Gray Arrow
灰箭"},
				{"Gray Scout",@"Gray Scout
灰色球童"},
				{"Vision",@"Vision
视觉"},
				{"Spying",@"Spying
间谍"},
				{"Speed+",@"Speed+
速度+"},
				{"Defense+",@"Defense+
防御+"},
				{"Food production+",@"Food production+
食品生产+"},
				{"Stone production+",@"Stone production+
石头生产+"},
				{"Wood production+",@"Wood production+
木材产量+"},
				{"Wall Def.",@"Wall Def.
Wall Def。"},
				{"Spear Attack",@"Spear Attack
矛攻击"},
				{"Spear Def.",@"Spear Def.
长矛防御"},
				{"Sword Attack",@"Sword Attack
剑攻"},
				{"Sword Def.",@"Sword Def.
剑防"},
				{"Archer Attack",@"Archer Attack
弓箭手攻击"},
				{"Archer Def.",@"Archer Def.
弓箭手防守"},
				{"Cavalry Attack",@"Cavalry Attack
骑兵攻击"},
				{"Cavalry Def.",@"Cavalry Def.
骑兵防守"},
				{"Defense bonus for cities",@"Defense bonus for cities
城市防御奖励"},
				{"Spear troops attack bonus",@"Spear troops attack bonus
矛部队攻击奖励"},
				{"Spear troops defense bonus",@"Spear troops defense bonus
矛部队防御奖励"},
				{"Sword troops attack bonus",@"Sword troops attack bonus
剑部队攻击奖励"},
				{"Sword troops defense bonus",@"Sword troops defense bonus
剑部队防御奖励"},
				{"Archer attack bonus",@"Archer attack bonus
弓箭手攻击奖励"},
				{"Archer defense bonus",@"Archer defense bonus
射箭手防守奖励"},
				{"Cavalry attack bonus",@"Cavalry attack bonus
骑兵攻击奖励"},
				{"Cavalry defense bonus",@"Cavalry defense bonus
骑兵防守奖励"},
				{"Trade route loot+",@"Trade route loot+
贸易路线掠夺+"},
				{"Trade route defense+",@"Trade route defense+
贸易路线防卫+"},
				{"Garrison defense+",@"Garrison defense+
驻军防御+"},
				{"Base spy trail speed+",@"Base spy trail speed+
基础间谍追踪速度+"},
				{"Battle power",@"Battle power
战斗力"},
				{"Required numbers",@"Required numbers
所需号码"},
				{"Total Speed",@"Total Speed
总速度"},
				{"Total Food Consumption (per hour)",@"Total Food Consumption (per hour)
总食物消耗量（每小时）"},
				{"Total Food Capacity",@"Total Food Capacity
总食物容量"},
				{"Train Troops",@"Train Troops
训练部队"},
				{"Upgrade",@"Upgrade
升级"},
				{"Build buildings and Research techs.",@"Build buildings and Research techs.
建造建筑和研究技术。"},
				{"Level",@"Level
等级"},
				{"Collect Resources",@"Collect Resources
收集资源"},
				{"Collect resources to upgrade horde.",@"Collect resources to upgrade horde.
收集资源以升级部队。"},
				{"Gold Consumption",@"Gold Consumption
黄金消费"},
				{"Cannot meet trainning level requirements",@"Cannot meet trainning level requirements
无法满足培训水平要求"},
				{"Storage Warehouse",@"Storage Warehouse
仓储仓库"},
				{"Sufficient Resource",@"Sufficient Resource
充足资源"},

		};
    }
}
