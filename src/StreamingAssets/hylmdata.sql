-- The game's fixed data, read once at start by LocalData.Init (src/LocalData.cs); the build makes
-- hylmdata.db from it. Enum columns hold the numbers of src/Enums.cs: Quality B=1 A=2 S=3;
-- EquipType Arms=1 Armor=2 Ornaments=3; RewardType Coin=1 Diamond=2 EquipPiece=3 Equip=4 Hero=5
-- Power=6 ArmsEquipPiece=7 ArmorEquipPiece=8 OrnamentsEquipPiece=9 (the typed pieces take a Quality
-- as RewardID); AdditionType Att=1 Def=2 Life=3 Speed=4; SkillType ATTACK=1 SPUp=2 StartSP=3
-- CritalUp=4 CritalDmgUp=5 ReduceDmgUp=6 FreeSkillUp=7 ReliveUp=8 PoisonUp=9 AGAIN=10 FINALDmgUp=11
-- SELFATTUp=12 SELFDEFUp=13 SELFSPEEDUp=14 RoundStartAttUp=15 RoundStartDefUp=16
-- RoundStartRecoverHp=17; AttackType SINGLE=1 LINE=2 ALL=3 RECOVER=4 SHIELD=5;
-- StandPosType DONTMOVE=1 TARGET=2. A sound or animation name '0' means none or the default.
-- Stats: value = base + lv * Lv.. + (step - 1) * Step.. . Ids of heroes, maps, chapters and levels
-- run 1..N without gaps (the code indexes lists by id - 1).

-- Skills. Heroes: Skill1 is the special attack (open from the start), Skill2 opens at level 10,
-- Skill3 at 3 stars. AttackPercent is the strength in percent (shown as "N%").
CREATE TABLE Skill(ID INTEGER PRIMARY KEY, Name TEXT, Icon TEXT, Note TEXT, SkillType INTEGER, AttackType INTEGER,
	AttackPercent INTEGER, UnlockLv INTEGER, UnlockStep INTEGER, SoundOnce TEXT, StandPosType INTEGER);
INSERT INTO Skill VALUES(1, '挥砍', 'skill01', '近身攻击一个敌人。', 1, 1, 100, 1, 1, '0', 2);
INSERT INTO Skill VALUES(2, '射击', 'skill02', '远程攻击一个敌人。', 1, 1, 100, 1, 1, '0', 1);
INSERT INTO Skill VALUES(3, '魔弹', 'skill03', '发射魔法弹攻击一个敌人。', 1, 1, 100, 1, 1, '0', 1);
INSERT INTO Skill VALUES(4, '疾风斩', 'skill04', '冲向敌人连续斩击，造成大量伤害。', 1, 1, 180, 1, 1, '0', 2);
INSERT INTO Skill VALUES(5, '星陨', 'skill05', '召唤星辰坠落，攻击所有敌人。', 1, 3, 150, 1, 1, '0', 1);
INSERT INTO Skill VALUES(6, '穿云箭', 'skill06', '射出一支贯穿一排敌人的箭。', 1, 2, 130, 1, 1, '0', 1);
INSERT INTO Skill VALUES(7, '震地锤', 'skill07', '重锤砸地，攻击一排敌人。', 1, 2, 140, 1, 1, '0', 2);
INSERT INTO Skill VALUES(8, '冰封', 'skill08', '寒冰席卷所有敌人。', 1, 3, 160, 1, 1, '0', 1);
INSERT INTO Skill VALUES(9, '突刺', 'skill09', '长枪突刺，贯穿一排敌人。', 1, 2, 160, 1, 1, '0', 2);
INSERT INTO Skill VALUES(10, '治愈之光', 'skill10', '为受伤的队友恢复生命。', 1, 4, 120, 1, 1, '0', 1);
INSERT INTO Skill VALUES(11, '背刺', 'skill11', '绕到敌人身后给予致命一击。', 1, 1, 170, 1, 1, '0', 2);
INSERT INTO Skill VALUES(12, '烈焰之舞', 'skill12', '火焰席卷所有敌人。', 1, 3, 170, 1, 1, '0', 1);
INSERT INTO Skill VALUES(13, '圣盾', 'skill13', '为全体队友加上护盾。', 1, 5, 100, 1, 1, '0', 1);
INSERT INTO Skill VALUES(14, '猎犬扑咬', 'skill14', '放出猎犬扑咬一个敌人。', 1, 1, 160, 1, 1, '0', 1);
INSERT INTO Skill VALUES(15, '影杀', 'skill15', '化作暗影刺杀一个敌人。', 1, 1, 250, 1, 1, '0', 2);
INSERT INTO Skill VALUES(16, '怒气涌动', 'skill16', '怒气积累速度提升。', 2, 1, 30, 10, 1, '0', 1);
INSERT INTO Skill VALUES(17, '致命一击', 'skill17', '暴击率提升。', 4, 1, 15, 10, 1, '0', 1);
INSERT INTO Skill VALUES(18, '钢铁意志', 'skill18', '受到的伤害降低。', 6, 1, 15, 10, 1, '0', 1);
INSERT INTO Skill VALUES(19, '心灵专注', 'skill19', '释放技能后有几率保留怒气。', 7, 1, 20, 10, 1, '0', 1);
INSERT INTO Skill VALUES(20, '淬毒', 'skill20', '攻击有几率使敌人中毒。', 9, 1, 20, 10, 1, '0', 1);
INSERT INTO Skill VALUES(21, '力量强化', 'skill21', '自身攻击提升。', 12, 1, 15, 10, 1, '0', 1);
INSERT INTO Skill VALUES(22, '坚韧', 'skill22', '自身防御提升。', 13, 1, 15, 10, 1, '0', 1);
INSERT INTO Skill VALUES(23, '迅捷', 'skill23', '自身速度提升。', 14, 1, 15, 10, 1, '0', 1);
INSERT INTO Skill VALUES(24, '先发制人', 'skill24', '战斗开始时怒气全满。', 3, 1, 100, 1, 3, '0', 1);
INSERT INTO Skill VALUES(25, '破绽打击', 'skill25', '暴击伤害提升。', 5, 1, 50, 1, 3, '0', 1);
INSERT INTO Skill VALUES(26, '不屈', 'skill26', '倒下时有几率复活。', 8, 1, 20, 1, 3, '0', 1);
INSERT INTO Skill VALUES(27, '连击', 'skill27', '有几率再次行动。', 10, 1, 15, 1, 3, '0', 1);
INSERT INTO Skill VALUES(28, '终结', 'skill28', '造成的最终伤害提升。', 11, 1, 20, 1, 3, '0', 1);
INSERT INTO Skill VALUES(29, '战吼', 'skill29', '每回合开始时提升全体队友攻击。', 15, 5, 10, 1, 3, '0', 1);
INSERT INTO Skill VALUES(30, '守护光环', 'skill30', '每回合开始时提升全体队友防御。', 16, 5, 10, 1, 3, '0', 1);
INSERT INTO Skill VALUES(31, '治愈之风', 'skill31', '每回合开始时为队友恢复生命。', 17, 4, 10, 1, 3, '0', 1);
INSERT INTO Skill VALUES(32, '果冻弹跳', 'skill32', '高高跳起压向所有敌人。', 1, 3, 130, 1, 1, '0', 1);
INSERT INTO Skill VALUES(33, '熊之怒', 'skill33', '狂暴地横扫一排敌人。', 1, 2, 150, 1, 1, '0', 2);
INSERT INTO Skill VALUES(34, '金牙撕咬', 'skill34', '扑向一个敌人猛烈撕咬。', 1, 1, 200, 1, 1, '0', 2);
INSERT INTO Skill VALUES(35, '音波', 'skill35', '发出刺耳的音波攻击所有敌人。', 1, 3, 130, 1, 1, '0', 1);
INSERT INTO Skill VALUES(36, '羽刃风暴', 'skill36', '挥出羽刃攻击一排敌人。', 1, 2, 150, 1, 1, '0', 1);
INSERT INTO Skill VALUES(37, '铁甲冲锋', 'skill37', '全力冲撞一排敌人。', 1, 2, 180, 1, 1, '0', 2);
INSERT INTO Skill VALUES(38, '魔焰', 'skill38', '召唤魔界之火焚烧所有敌人。', 1, 3, 120, 1, 1, '0', 1);

-- Heroes. Hero 1 is the starting hero; the loading screen shows heroes 1-4 on the first four loads.
CREATE TABLE Hero(ID INTEGER PRIMARY KEY, Name TEXT, Icon TEXT, Quality INTEGER, Skill1 INTEGER, Skill2 INTEGER,
	Skill3 INTEGER, NormalAttack INTEGER, SkillSound TEXT, TitleText TEXT, Note TEXT,
	Att INTEGER, LvAtt INTEGER, StepAtt INTEGER, Def INTEGER, LvDef INTEGER, StepDef INTEGER,
	HP INTEGER, LvHP INTEGER, StepHP INTEGER, Speed REAL, LvSpeed REAL, StepSpeed REAL);
INSERT INTO Hero VALUES(1, '莉雅', 'head01', 2, 4, 21, 27, 1, '0', '见习剑士', '刚加入公会的年轻剑士，剑法干净利落。', 38, 4, 12, 19, 2, 6, 375, 38, 100, 11.0, 0.1, 0.5);
INSERT INTO Hero VALUES(2, '星岚', 'head02', 3, 5, 16, 24, 3, '0', '星辰法师', '能借用星辰之力的法师，总是望着夜空。', 57, 6, 18, 9, 2, 4, 300, 30, 82, 11.0, 0.1, 0.5);
INSERT INTO Hero VALUES(3, '小蔓', 'head03', 1, 6, 23, 25, 2, '0', '森林弓手', '在森林里长大的弓手，百步穿杨。', 35, 4, 12, 8, 1, 3, 220, 22, 60, 12.0, 0.1, 0.5);
INSERT INTO Hero VALUES(4, '阿朵', 'head04', 1, 7, 22, 29, 1, '0', '铁锤少女', '扛着大铁锤的铁匠之女，力气大得惊人。', 22, 2, 6, 25, 3, 8, 400, 40, 100, 8.0, 0.1, 0.5);
INSERT INTO Hero VALUES(5, '冰璃', 'head05', 3, 8, 19, 28, 3, '0', '冰霜女巫', '来自北方雪原的女巫，性格和她的魔法一样冷。', 57, 6, 18, 9, 2, 4, 300, 30, 82, 11.0, 0.1, 0.5);
INSERT INTO Hero VALUES(6, '红缨', 'head06', 2, 9, 17, 25, 1, '0', '长枪骑士', '骑士团出身的枪手，最讨厌半途而废。', 38, 4, 12, 19, 2, 6, 375, 38, 100, 11.0, 0.1, 0.5);
INSERT INTO Hero VALUES(7, '青禾', 'head07', 2, 10, 16, 31, 3, '0', '治愈修女', '温柔的修女，总把受伤的同伴放在第一位。', 31, 2, 10, 12, 1, 5, 325, 31, 88, 12.0, 0.1, 0.5);
INSERT INTO Hero VALUES(8, '米粒', 'head08', 1, 11, 20, 27, 1, '0', '见习盗贼', '身手灵巧的小盗贼，发誓只偷坏人的东西。', 30, 3, 10, 15, 2, 5, 300, 30, 80, 10.0, 0.1, 0.5);
INSERT INTO Hero VALUES(9, '焰舞', 'head09', 3, 12, 21, 28, 3, '0', '火焰舞姬', '舞步中燃起烈焰的舞姬，热情似火。', 57, 6, 18, 9, 2, 4, 300, 30, 82, 11.0, 0.1, 0.5);
INSERT INTO Hero VALUES(10, '白露', 'head10', 2, 13, 18, 30, 1, '0', '守护圣骑', '立誓守护同伴的圣骑士，盾牌从不离身。', 28, 2, 8, 31, 4, 10, 500, 50, 125, 9.0, 0.1, 0.5);
INSERT INTO Hero VALUES(11, '豆豆', 'head11', 1, 14, 23, 26, 2, '0', '猎犬驯师', '带着一条大猎犬的驯兽师，和猎犬形影不离。', 35, 4, 12, 8, 1, 3, 220, 22, 60, 12.0, 0.1, 0.5);
INSERT INTO Hero VALUES(12, '夜歌', 'head12', 3, 15, 17, 24, 1, '0', '暗影刺客', '只在夜里出没的刺客，没人见过她的真面目。', 45, 4, 15, 22, 3, 8, 450, 45, 120, 12.0, 0.1, 0.5);

-- Catalogue text of each hero.
CREATE TABLE Dic(HeroID INTEGER PRIMARY KEY, AttackType TEXT, DamageType TEXT, Story1 TEXT, Story2 TEXT, Story3 TEXT);
INSERT INTO Dic VALUES(1, '近战', '物理伤害', '莉雅从小就梦想成为公会的冒险者。', '她每天清晨都在广场上练剑，从不间断。', '第一次出征时，她发誓要保护好每一位同伴。');
INSERT INTO Dic VALUES(2, '远程', '魔法伤害', '星岚在山顶的观星塔里长大。', '她能读懂星星的轨迹，预言过许多事情。', '为了找到坠落的星辰碎片，她加入了公会。');
INSERT INTO Dic VALUES(3, '远程', '物理伤害', '小蔓的弓是用森林里最老的树枝做的。', '她能分辨出几十种鸟的叫声。', '森林变得异常后，她第一个站了出来。');
INSERT INTO Dic VALUES(4, '近战', '物理伤害', '阿朵的父亲是镇上最好的铁匠。', '她的大铁锤是自己亲手打造的。', '她说只要锤子还在手里，就什么都不怕。');
INSERT INTO Dic VALUES(5, '远程', '魔法伤害', '冰璃来自终年飘雪的北方雪原。', '她其实很怕热，夏天总躲在阴凉处。', '她不爱说话，却会默默替同伴挡下攻击。');
INSERT INTO Dic VALUES(6, '近战', '物理伤害', '红缨曾是骑士团里最年轻的枪手。', '她离开骑士团，是为了走遍整个大陆。', '她的长枪上系着一条红色的缨穗。');
INSERT INTO Dic VALUES(7, '远程', '治疗', '青禾在小镇的教堂里照顾病人。', '她的治愈魔法能让枯萎的花重新开放。', '她跟随公会出征，只为让更少的人受伤。');
INSERT INTO Dic VALUES(8, '近战', '物理伤害', '米粒是街头长大的孩子。', '她偷来的钱全都分给了穷人。', '公会收留了她，她也把公会当成了家。');
INSERT INTO Dic VALUES(9, '远程', '魔法伤害', '焰舞是旅行剧团里最耀眼的舞者。', '她的每一个舞步都会带起火花。', '剧团解散后，她决定用火焰守护观众。');
INSERT INTO Dic VALUES(10, '近战', '物理伤害', '白露的盾牌上刻着圣骑士团的誓言。', '她从没有在战斗中后退过一步。', '她相信守护比胜利更加重要。');
INSERT INTO Dic VALUES(11, '远程', '物理伤害', '豆豆和猎犬阿黄是一起长大的。', '她能听懂阿黄的每一声叫唤。', '阿黄受伤那天，她哭了整整一夜。');
INSERT INTO Dic VALUES(12, '近战', '物理伤害', '没有人知道夜歌从哪里来。', '她总在月亮最亮的夜里独自唱歌。', '据说她在寻找一个背叛了她的人。');

-- Equipment: each adds one stat (AddValue at 1 star, StepValue for each further star); Att is the
-- attack it adds (AddValue for an Att item, else 0). NeedPiece pieces compose one item.
CREATE TABLE Equip(ID INTEGER PRIMARY KEY, Name TEXT, Icon TEXT, Note TEXT, Quality INTEGER, EquipType INTEGER,
	NeedPiece INTEGER, Att INTEGER, AddType INTEGER, AddValue INTEGER, StepValue INTEGER);
INSERT INTO Equip VALUES(1, '铁剑', 'equip01', '铁匠铺里最常见的剑。', 1, 1, 10, 20, 1, 20, 8);
INSERT INTO Equip VALUES(2, '猎人短弓', 'equip02', '轻便的短弓，猎人的好帮手。', 1, 1, 10, 18, 1, 18, 8);
INSERT INTO Equip VALUES(3, '秘银长枪', 'equip03', '用秘银打造的长枪，锋利无比。', 2, 1, 10, 45, 1, 45, 15);
INSERT INTO Equip VALUES(4, '龙骨法杖', 'equip04', '以龙骨为杖身的法杖，蕴含强大魔力。', 3, 1, 10, 90, 1, 90, 30);
INSERT INTO Equip VALUES(5, '皮甲', 'equip05', '结实的皮革护甲。', 1, 2, 10, 0, 2, 12, 5);
INSERT INTO Equip VALUES(6, '锁子甲', 'equip06', '铁环编成的护甲，能挡住刀剑。', 1, 2, 10, 0, 3, 120, 50);
INSERT INTO Equip VALUES(7, '骑士盾', 'equip07', '骑士团使用的大盾。', 2, 2, 10, 0, 2, 30, 10);
INSERT INTO Equip VALUES(8, '星辰战袍', 'equip08', '绣满星辰图案的战袍，能守护穿戴者。', 3, 2, 10, 0, 3, 600, 200);
INSERT INTO Equip VALUES(9, '木质护符', 'equip09', '刻着祝福文字的护符。', 1, 3, 10, 0, 3, 80, 30);
INSERT INTO Equip VALUES(10, '疾风戒指', 'equip10', '戴上后脚步变得轻快。', 1, 3, 10, 0, 4, 1, 1);
INSERT INTO Equip VALUES(11, '月光项链', 'equip11', '在月光下会发出微光的项链。', 2, 3, 10, 0, 2, 25, 8);
INSERT INTO Equip VALUES(12, '凤凰之羽', 'equip12', '传说中凤凰留下的羽毛。', 3, 3, 10, 0, 4, 3, 1);

-- Monsters. The main menu's notice board shows monsters 1-8 while the newest map is 1 and 9-16
-- while it is 2. Skill is a special attack or passive (0: none). MoveSpeed: the walk speed is 10 times it.
CREATE TABLE Monster(ID INTEGER PRIMARY KEY, Name TEXT, Icon TEXT, Note TEXT, Boss INTEGER, Skill INTEGER,
	NormalAttack INTEGER, AttackAnim TEXT, SkillAnim TEXT, DeadSound TEXT, MoveSpeed REAL, SizeOffset REAL,
	Att INTEGER, LvAtt INTEGER, StepAtt INTEGER, Def INTEGER, LvDef INTEGER, StepDef INTEGER,
	HP INTEGER, LvHP INTEGER, StepHP INTEGER, Speed REAL, LvSpeed REAL, StepSpeed REAL);
INSERT INTO Monster VALUES(1, '绿果冻', 'mhead01', '软绵绵的果冻怪，喜欢成群结队。', 0, 0, 1, '0', '0', '0', 1.0, 0.0, 8, 2, 6, 2, 1, 2, 64, 16, 40, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(2, '蓝果冻', 'mhead02', '比绿果冻结实一些的果冻怪。', 0, 0, 1, '0', '0', '0', 1.0, 0.0, 10, 3, 8, 3, 1, 3, 80, 20, 50, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(3, '森林狼', 'mhead03', '在林间游荡的灰狼，动作敏捷。', 0, 0, 1, '0', '0', '0', 1.0, 0.0, 11, 3, 9, 3, 1, 3, 88, 22, 55, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(4, '毒蘑菇', 'mhead04', '会喷出毒孢子的蘑菇怪。', 0, 20, 2, '0', '0', '0', 1.0, 0.0, 9, 3, 7, 3, 1, 3, 72, 18, 45, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(5, '熊战士', 'mhead05', '披着皮甲的熊，破坏力惊人。', 0, 0, 1, '0', '0', '0', 1.0, 0.0, 13, 4, 10, 4, 1, 4, 104, 26, 65, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(6, '果冻王', 'mhead06', '果冻怪们的首领，身体巨大。', 1, 32, 1, '0', '0', '0', 1.0, 0.0, 15, 4, 8, 8, 2, 3, 240, 60, 125, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(7, '熊战士首领', 'mhead07', '熊战士中最强壮的一只。', 1, 33, 1, '0', '0', '0', 1.0, 0.0, 15, 4, 8, 8, 2, 3, 240, 60, 125, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(8, '黄金剑齿虎', 'mhead08', '森林深处的霸主，獠牙闪着金光。', 1, 34, 1, '0', '0', '0', 1.0, 0.0, 15, 4, 8, 8, 2, 3, 240, 60, 125, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(9, '野猪', 'mhead09', '脾气暴躁的野猪，会横冲直撞。', 0, 0, 1, '0', '0', '0', 1.0, 0.0, 11, 3, 9, 3, 1, 3, 88, 22, 55, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(10, '狡猾鹦鹉', 'mhead10', '会学人说话的鹦鹉，专门偷袭。', 0, 0, 2, '0', '0', '0', 1.0, 0.0, 10, 3, 8, 3, 1, 3, 80, 20, 50, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(11, '小蝙蝠', 'mhead11', '成群出没的蝙蝠。', 0, 0, 1, '0', '0', '0', 1.0, 0.0, 9, 3, 7, 3, 1, 3, 72, 18, 45, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(12, '吸血蝙蝠', 'mhead12', '会吸血的蝙蝠，很难缠。', 0, 20, 1, '0', '0', '0', 1.0, 0.0, 11, 3, 9, 3, 1, 3, 88, 22, 55, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(13, '野猪战士', 'mhead13', '拿着木棒的野猪，力气很大。', 0, 0, 1, '0', '0', '0', 1.0, 0.0, 13, 4, 10, 4, 1, 4, 104, 26, 65, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(14, '巨翼蝙蝠', 'mhead14', '翅膀展开能遮住月亮的大蝙蝠。', 1, 35, 2, '0', '0', '0', 1.0, 0.0, 15, 4, 8, 8, 2, 3, 240, 60, 125, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(15, '鹦鹉船长', 'mhead15', '戴着船长帽的鹦鹉头目。', 1, 36, 2, '0', '0', '0', 1.0, 0.0, 15, 4, 8, 8, 2, 3, 240, 60, 125, 8.0, 0.1, 0.5);
INSERT INTO Monster VALUES(16, '铁甲野猪王', 'mhead16', '全身披着铁甲的野猪之王。', 1, 37, 1, '0', '0', '0', 1.0, 0.0, 15, 4, 8, 8, 2, 3, 240, 60, 125, 8.0, 0.1, 0.5);
-- The demon king of the opening battle (BattleManager.StartGuideBattle); no level holds it.
INSERT INTO Monster VALUES(33, '魔王', 'mhead33', '魔界最强的统治者，率领魔界大军进攻王国。', 1, 38, 1, '0', '0', '0', 1.0, 0.0, 250, 0, 0, 60, 0, 0, 6000, 0, 0, 9.0, 0.0, 0.0);

-- Maps, their chapters (four levels each; Head is the monster shown as the chapter's art) and the
-- levels. The chooser's map list has one page per map, in id order.
CREATE TABLE MapScene(ID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO MapScene VALUES(1, '精灵之森');
INSERT INTO MapScene VALUES(2, '野兽哨塔');

CREATE TABLE Chapter(ID INTEGER PRIMARY KEY, MapSceneID INTEGER, Name TEXT, Head INTEGER);
INSERT INTO Chapter VALUES(1, 1, '果冻草地', 6);
INSERT INTO Chapter VALUES(2, 1, '熊之林', 7);
INSERT INTO Chapter VALUES(3, 1, '剑齿虎巢穴', 8);
INSERT INTO Chapter VALUES(4, 2, '蝙蝠洞窟', 14);
INSERT INTO Chapter VALUES(5, 2, '鹦鹉崖', 15);
INSERT INTO Chapter VALUES(6, 2, '野猪王营地', 16);

-- The three star boxes of each chapter (4, 8 and 12 stars); a box gives its first reward.
CREATE TABLE ChapterBox(ChapterID INTEGER, Box INTEGER, RewardType INTEGER, RewardID INTEGER, Count INTEGER);
INSERT INTO ChapterBox VALUES(1, 1, 1, 0, 500);
INSERT INTO ChapterBox VALUES(1, 2, 1, 0, 1000);
INSERT INTO ChapterBox VALUES(1, 3, 2, 0, 50);
INSERT INTO ChapterBox VALUES(2, 1, 1, 0, 1000);
INSERT INTO ChapterBox VALUES(2, 2, 1, 0, 2000);
INSERT INTO ChapterBox VALUES(2, 3, 2, 0, 50);
INSERT INTO ChapterBox VALUES(3, 1, 1, 0, 1500);
INSERT INTO ChapterBox VALUES(3, 2, 1, 0, 3000);
INSERT INTO ChapterBox VALUES(3, 3, 2, 0, 50);
INSERT INTO ChapterBox VALUES(4, 1, 1, 0, 2000);
INSERT INTO ChapterBox VALUES(4, 2, 1, 0, 4000);
INSERT INTO ChapterBox VALUES(4, 3, 2, 0, 50);
INSERT INTO ChapterBox VALUES(5, 1, 1, 0, 2500);
INSERT INTO ChapterBox VALUES(5, 2, 1, 0, 5000);
INSERT INTO ChapterBox VALUES(5, 3, 2, 0, 50);
INSERT INTO ChapterBox VALUES(6, 1, 1, 0, 3000);
INSERT INTO ChapterBox VALUES(6, 2, 1, 0, 6000);
INSERT INTO ChapterBox VALUES(6, 3, 2, 0, 50);

-- Round1..3: the monster team of each wave (0: none).
CREATE TABLE Level(ID INTEGER PRIMARY KEY, ChapterID INTEGER, Name TEXT, Des TEXT, Round1 INTEGER, Round2 INTEGER, Round3 INTEGER);
INSERT INTO Level VALUES(1, 1, '草地入口', '这里出现了蓝果冻、绿果冻，击败它们吧！', 1, 0, 0);
INSERT INTO Level VALUES(2, 1, '果冻小径', '这里出现了绿果冻、蓝果冻，击败它们吧！', 2, 0, 0);
INSERT INTO Level VALUES(3, 1, '软泥坑', '这里出现了蓝果冻、绿果冻，击败它们吧！', 3, 0, 0);
INSERT INTO Level VALUES(4, 1, '果冻王的草丘', '果冻王就在这里，击败它的手下，再打倒它！', 4, 25, 0);
INSERT INTO Level VALUES(5, 2, '林间空地', '这里出现了蓝果冻、森林狼，击败它们吧！', 5, 0, 0);
INSERT INTO Level VALUES(6, 2, '狼嚎小道', '这里出现了森林狼、毒蘑菇、绿果冻，击败它们吧！', 6, 0, 0);
INSERT INTO Level VALUES(7, 2, '蘑菇丛', '这里出现了毒蘑菇、绿果冻、蓝果冻、森林狼，击败它们吧！', 7, 0, 0);
INSERT INTO Level VALUES(8, 2, '熊战士营地', '熊战士首领就在这里，击败它的手下，再打倒它！', 8, 26, 0);
INSERT INTO Level VALUES(9, 3, '幽暗树洞', '这里出现了森林狼、毒蘑菇，击败它们吧！', 9, 0, 0);
INSERT INTO Level VALUES(10, 3, '毒雾沼泽', '这里出现了毒蘑菇、熊战士、森林狼，击败它们吧！', 10, 0, 0);
INSERT INTO Level VALUES(11, 3, '巨石坡', '这里出现了熊战士、森林狼、毒蘑菇，击败它们吧！', 11, 0, 0);
INSERT INTO Level VALUES(12, 3, '剑齿虎之巢', '黄金剑齿虎就在这里，击败它的手下，再打倒它！', 12, 27, 0);
INSERT INTO Level VALUES(13, 4, '洞窟入口', '这里出现了狡猾鹦鹉、小蝙蝠，击败它们吧！', 13, 0, 0);
INSERT INTO Level VALUES(14, 4, '滴水长廊', '这里出现了小蝙蝠、野猪、狡猾鹦鹉，击败它们吧！', 14, 0, 0);
INSERT INTO Level VALUES(15, 4, '蝙蝠群栖地', '这里出现了野猪、狡猾鹦鹉、小蝙蝠，击败它们吧！', 15, 0, 0);
INSERT INTO Level VALUES(16, 4, '巨翼之巢', '巨翼蝙蝠就在这里，击败它的手下，再打倒它！', 16, 28, 0);
INSERT INTO Level VALUES(17, 5, '崖下小路', '这里出现了小蝙蝠、吸血蝙蝠，击败它们吧！', 17, 0, 0);
INSERT INTO Level VALUES(18, 5, '羽毛栈道', '这里出现了吸血蝙蝠、野猪战士、狡猾鹦鹉，击败它们吧！', 18, 0, 0);
INSERT INTO Level VALUES(19, 5, '鹦鹉哨岗', '这里出现了野猪战士、狡猾鹦鹉、小蝙蝠、吸血蝙蝠，击败它们吧！', 19, 0, 0);
INSERT INTO Level VALUES(20, 5, '船长的瞭望台', '鹦鹉船长就在这里，击败它的手下，再打倒它！', 20, 29, 0);
INSERT INTO Level VALUES(21, 6, '营地外围', '这里出现了吸血蝙蝠、野猪战士，击败它们吧！', 21, 0, 0);
INSERT INTO Level VALUES(22, 6, '泥潭', '这里出现了野猪战士、野猪、小蝙蝠，击败它们吧！', 22, 0, 0);
INSERT INTO Level VALUES(23, 6, '野猪粮仓', '这里出现了野猪、小蝙蝠、吸血蝙蝠、野猪战士，击败它们吧！', 23, 0, 0);
INSERT INTO Level VALUES(24, 6, '铁甲野猪王的王座', '铁甲野猪王就在这里，击败它的手下，再打倒它！', 24, 30, 0);

-- Drops of a level, each rolled on its own with Chance percent; the first three are shown.
CREATE TABLE LevelReward(LevelID INTEGER, Pos INTEGER, RewardType INTEGER, RewardID INTEGER, Count INTEGER, Chance INTEGER);
INSERT INTO LevelReward VALUES(1, 1, 1, 0, 60, 100);
INSERT INTO LevelReward VALUES(1, 2, 7, 1, 2, 60);
INSERT INTO LevelReward VALUES(1, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(2, 1, 1, 0, 70, 100);
INSERT INTO LevelReward VALUES(2, 2, 8, 1, 2, 60);
INSERT INTO LevelReward VALUES(2, 3, 9, 1, 2, 30);
INSERT INTO LevelReward VALUES(3, 1, 1, 0, 80, 100);
INSERT INTO LevelReward VALUES(3, 2, 9, 1, 2, 60);
INSERT INTO LevelReward VALUES(3, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(4, 1, 1, 0, 90, 100);
INSERT INTO LevelReward VALUES(4, 2, 7, 1, 2, 60);
INSERT INTO LevelReward VALUES(4, 3, 8, 2, 2, 40);
INSERT INTO LevelReward VALUES(5, 1, 1, 0, 100, 100);
INSERT INTO LevelReward VALUES(5, 2, 8, 1, 2, 60);
INSERT INTO LevelReward VALUES(5, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(6, 1, 1, 0, 110, 100);
INSERT INTO LevelReward VALUES(6, 2, 9, 1, 2, 60);
INSERT INTO LevelReward VALUES(6, 3, 7, 1, 2, 30);
INSERT INTO LevelReward VALUES(7, 1, 1, 0, 120, 100);
INSERT INTO LevelReward VALUES(7, 2, 7, 1, 2, 60);
INSERT INTO LevelReward VALUES(7, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(8, 1, 1, 0, 130, 100);
INSERT INTO LevelReward VALUES(8, 2, 8, 1, 2, 60);
INSERT INTO LevelReward VALUES(8, 3, 9, 2, 2, 40);
INSERT INTO LevelReward VALUES(9, 1, 1, 0, 140, 100);
INSERT INTO LevelReward VALUES(9, 2, 9, 1, 2, 60);
INSERT INTO LevelReward VALUES(9, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(10, 1, 1, 0, 150, 100);
INSERT INTO LevelReward VALUES(10, 2, 7, 1, 2, 60);
INSERT INTO LevelReward VALUES(10, 3, 8, 1, 2, 30);
INSERT INTO LevelReward VALUES(11, 1, 1, 0, 160, 100);
INSERT INTO LevelReward VALUES(11, 2, 8, 1, 2, 60);
INSERT INTO LevelReward VALUES(11, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(12, 1, 1, 0, 170, 100);
INSERT INTO LevelReward VALUES(12, 2, 9, 1, 2, 60);
INSERT INTO LevelReward VALUES(12, 3, 7, 2, 2, 40);
INSERT INTO LevelReward VALUES(13, 1, 1, 0, 180, 100);
INSERT INTO LevelReward VALUES(13, 2, 7, 2, 3, 60);
INSERT INTO LevelReward VALUES(13, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(14, 1, 1, 0, 190, 100);
INSERT INTO LevelReward VALUES(14, 2, 8, 2, 3, 60);
INSERT INTO LevelReward VALUES(14, 3, 9, 2, 2, 30);
INSERT INTO LevelReward VALUES(15, 1, 1, 0, 200, 100);
INSERT INTO LevelReward VALUES(15, 2, 9, 2, 3, 60);
INSERT INTO LevelReward VALUES(15, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(16, 1, 1, 0, 210, 100);
INSERT INTO LevelReward VALUES(16, 2, 7, 2, 3, 60);
INSERT INTO LevelReward VALUES(16, 3, 8, 3, 2, 40);
INSERT INTO LevelReward VALUES(17, 1, 1, 0, 220, 100);
INSERT INTO LevelReward VALUES(17, 2, 8, 2, 3, 60);
INSERT INTO LevelReward VALUES(17, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(18, 1, 1, 0, 230, 100);
INSERT INTO LevelReward VALUES(18, 2, 9, 2, 3, 60);
INSERT INTO LevelReward VALUES(18, 3, 7, 2, 2, 30);
INSERT INTO LevelReward VALUES(19, 1, 1, 0, 240, 100);
INSERT INTO LevelReward VALUES(19, 2, 7, 2, 3, 60);
INSERT INTO LevelReward VALUES(19, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(20, 1, 1, 0, 250, 100);
INSERT INTO LevelReward VALUES(20, 2, 8, 2, 3, 60);
INSERT INTO LevelReward VALUES(20, 3, 9, 3, 2, 40);
INSERT INTO LevelReward VALUES(21, 1, 1, 0, 260, 100);
INSERT INTO LevelReward VALUES(21, 2, 9, 2, 3, 60);
INSERT INTO LevelReward VALUES(21, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(22, 1, 1, 0, 270, 100);
INSERT INTO LevelReward VALUES(22, 2, 7, 2, 3, 60);
INSERT INTO LevelReward VALUES(22, 3, 8, 2, 2, 30);
INSERT INTO LevelReward VALUES(23, 1, 1, 0, 280, 100);
INSERT INTO LevelReward VALUES(23, 2, 8, 2, 3, 60);
INSERT INTO LevelReward VALUES(23, 3, 2, 0, 10, 20);
INSERT INTO LevelReward VALUES(24, 1, 1, 0, 290, 100);
INSERT INTO LevelReward VALUES(24, 2, 9, 2, 3, 60);
INSERT INTO LevelReward VALUES(24, 3, 7, 3, 2, 40);

-- Monster teams: one row per occupied grid position (1-9) of a wave.
CREATE TABLE MonsterTeam(TeamID INTEGER, Pos INTEGER, MonsterID INTEGER, Lv INTEGER, Step INTEGER);
INSERT INTO MonsterTeam VALUES(1, 2, 2, 1, 1);
INSERT INTO MonsterTeam VALUES(1, 5, 1, 1, 1);
INSERT INTO MonsterTeam VALUES(2, 2, 1, 3, 1);
INSERT INTO MonsterTeam VALUES(2, 5, 2, 3, 1);
INSERT INTO MonsterTeam VALUES(2, 8, 1, 3, 1);
INSERT INTO MonsterTeam VALUES(3, 2, 2, 5, 1);
INSERT INTO MonsterTeam VALUES(3, 5, 1, 5, 1);
INSERT INTO MonsterTeam VALUES(3, 8, 2, 5, 1);
INSERT INTO MonsterTeam VALUES(3, 4, 1, 5, 1);
INSERT INTO MonsterTeam VALUES(4, 2, 1, 7, 1);
INSERT INTO MonsterTeam VALUES(4, 5, 2, 7, 1);
INSERT INTO MonsterTeam VALUES(4, 8, 1, 7, 1);
INSERT INTO MonsterTeam VALUES(4, 4, 2, 7, 1);
INSERT INTO MonsterTeam VALUES(25, 5, 6, 11, 1);
INSERT INTO MonsterTeam VALUES(25, 4, 1, 7, 1);
INSERT INTO MonsterTeam VALUES(25, 6, 2, 7, 1);
INSERT INTO MonsterTeam VALUES(5, 2, 2, 9, 1);
INSERT INTO MonsterTeam VALUES(5, 5, 3, 9, 1);
INSERT INTO MonsterTeam VALUES(6, 2, 3, 11, 1);
INSERT INTO MonsterTeam VALUES(6, 5, 4, 11, 1);
INSERT INTO MonsterTeam VALUES(6, 8, 1, 11, 1);
INSERT INTO MonsterTeam VALUES(7, 2, 4, 13, 1);
INSERT INTO MonsterTeam VALUES(7, 5, 1, 13, 1);
INSERT INTO MonsterTeam VALUES(7, 8, 2, 13, 1);
INSERT INTO MonsterTeam VALUES(7, 4, 3, 13, 1);
INSERT INTO MonsterTeam VALUES(8, 2, 1, 15, 1);
INSERT INTO MonsterTeam VALUES(8, 5, 2, 15, 1);
INSERT INTO MonsterTeam VALUES(8, 8, 3, 15, 1);
INSERT INTO MonsterTeam VALUES(8, 4, 4, 15, 1);
INSERT INTO MonsterTeam VALUES(26, 5, 7, 19, 1);
INSERT INTO MonsterTeam VALUES(26, 4, 1, 15, 1);
INSERT INTO MonsterTeam VALUES(26, 6, 4, 15, 1);
INSERT INTO MonsterTeam VALUES(9, 2, 3, 17, 1);
INSERT INTO MonsterTeam VALUES(9, 5, 4, 17, 1);
INSERT INTO MonsterTeam VALUES(10, 2, 4, 19, 1);
INSERT INTO MonsterTeam VALUES(10, 5, 5, 19, 1);
INSERT INTO MonsterTeam VALUES(10, 8, 3, 19, 1);
INSERT INTO MonsterTeam VALUES(11, 2, 5, 21, 1);
INSERT INTO MonsterTeam VALUES(11, 5, 3, 21, 1);
INSERT INTO MonsterTeam VALUES(11, 8, 4, 21, 1);
INSERT INTO MonsterTeam VALUES(11, 4, 5, 21, 1);
INSERT INTO MonsterTeam VALUES(12, 2, 3, 23, 1);
INSERT INTO MonsterTeam VALUES(12, 5, 4, 23, 1);
INSERT INTO MonsterTeam VALUES(12, 8, 5, 23, 1);
INSERT INTO MonsterTeam VALUES(12, 4, 3, 23, 1);
INSERT INTO MonsterTeam VALUES(27, 5, 8, 27, 1);
INSERT INTO MonsterTeam VALUES(27, 4, 3, 23, 1);
INSERT INTO MonsterTeam VALUES(27, 6, 5, 23, 1);
INSERT INTO MonsterTeam VALUES(13, 2, 10, 25, 2);
INSERT INTO MonsterTeam VALUES(13, 5, 11, 25, 2);
INSERT INTO MonsterTeam VALUES(14, 2, 11, 27, 2);
INSERT INTO MonsterTeam VALUES(14, 5, 9, 27, 2);
INSERT INTO MonsterTeam VALUES(14, 8, 10, 27, 2);
INSERT INTO MonsterTeam VALUES(15, 2, 9, 29, 2);
INSERT INTO MonsterTeam VALUES(15, 5, 10, 29, 2);
INSERT INTO MonsterTeam VALUES(15, 8, 11, 29, 2);
INSERT INTO MonsterTeam VALUES(15, 4, 9, 29, 2);
INSERT INTO MonsterTeam VALUES(16, 2, 10, 31, 2);
INSERT INTO MonsterTeam VALUES(16, 5, 11, 31, 2);
INSERT INTO MonsterTeam VALUES(16, 8, 9, 31, 2);
INSERT INTO MonsterTeam VALUES(16, 4, 10, 31, 2);
INSERT INTO MonsterTeam VALUES(28, 5, 14, 35, 2);
INSERT INTO MonsterTeam VALUES(28, 4, 9, 31, 2);
INSERT INTO MonsterTeam VALUES(28, 6, 11, 31, 2);
INSERT INTO MonsterTeam VALUES(17, 2, 11, 33, 2);
INSERT INTO MonsterTeam VALUES(17, 5, 12, 33, 2);
INSERT INTO MonsterTeam VALUES(18, 2, 12, 35, 2);
INSERT INTO MonsterTeam VALUES(18, 5, 13, 35, 2);
INSERT INTO MonsterTeam VALUES(18, 8, 10, 35, 2);
INSERT INTO MonsterTeam VALUES(19, 2, 13, 37, 2);
INSERT INTO MonsterTeam VALUES(19, 5, 10, 37, 2);
INSERT INTO MonsterTeam VALUES(19, 8, 11, 37, 2);
INSERT INTO MonsterTeam VALUES(19, 4, 12, 37, 2);
INSERT INTO MonsterTeam VALUES(20, 2, 10, 39, 2);
INSERT INTO MonsterTeam VALUES(20, 5, 11, 39, 2);
INSERT INTO MonsterTeam VALUES(20, 8, 12, 39, 2);
INSERT INTO MonsterTeam VALUES(20, 4, 13, 39, 2);
INSERT INTO MonsterTeam VALUES(29, 5, 15, 43, 2);
INSERT INTO MonsterTeam VALUES(29, 4, 10, 39, 2);
INSERT INTO MonsterTeam VALUES(29, 6, 13, 39, 2);
INSERT INTO MonsterTeam VALUES(21, 2, 12, 41, 2);
INSERT INTO MonsterTeam VALUES(21, 5, 13, 41, 2);
INSERT INTO MonsterTeam VALUES(22, 2, 13, 43, 2);
INSERT INTO MonsterTeam VALUES(22, 5, 9, 43, 2);
INSERT INTO MonsterTeam VALUES(22, 8, 11, 43, 2);
INSERT INTO MonsterTeam VALUES(23, 2, 9, 45, 2);
INSERT INTO MonsterTeam VALUES(23, 5, 11, 45, 2);
INSERT INTO MonsterTeam VALUES(23, 8, 12, 45, 2);
INSERT INTO MonsterTeam VALUES(23, 4, 13, 45, 2);
INSERT INTO MonsterTeam VALUES(24, 2, 11, 47, 2);
INSERT INTO MonsterTeam VALUES(24, 5, 12, 47, 2);
INSERT INTO MonsterTeam VALUES(24, 8, 13, 47, 2);
INSERT INTO MonsterTeam VALUES(24, 4, 9, 47, 2);
INSERT INTO MonsterTeam VALUES(30, 5, 16, 51, 2);
INSERT INTO MonsterTeam VALUES(30, 4, 11, 47, 2);
INSERT INTO MonsterTeam VALUES(30, 6, 9, 47, 2);

-- Arena ranks, lowest (1) to highest.
CREATE TABLE Rank(ID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO Rank VALUES(1, '见习冒险者');
INSERT INTO Rank VALUES(2, '铜牌冒险者');
INSERT INTO Rank VALUES(3, '银牌冒险者');
INSERT INTO Rank VALUES(4, '金牌冒险者');
INSERT INTO Rank VALUES(5, '精英冒险者');
INSERT INTO Rank VALUES(6, '传奇冒险者');
INSERT INTO Rank VALUES(7, '最强王者');

-- Arena AI players for the leaderboard.
CREATE TABLE AI(ID INTEGER PRIMARY KEY, Name TEXT, Rank INTEGER);
INSERT INTO AI VALUES(1, '风行者阿杰', 7);
INSERT INTO AI VALUES(2, '一刀九百九', 7);
INSERT INTO AI VALUES(3, '爱睡觉的龙', 6);
INSERT INTO AI VALUES(4, '月下独酌', 6);
INSERT INTO AI VALUES(5, '铁锅炖勇者', 5);
INSERT INTO AI VALUES(6, '山间清风', 5);
INSERT INTO AI VALUES(7, '橘子汽水', 5);
INSERT INTO AI VALUES(8, '大力水饺', 4);
INSERT INTO AI VALUES(9, '夜猫子', 4);
INSERT INTO AI VALUES(10, '晴天娃娃', 4);
INSERT INTO AI VALUES(11, '不吃香菜', 3);
INSERT INTO AI VALUES(12, '蓝莓酱', 3);
INSERT INTO AI VALUES(13, '数星星的人', 3);
INSERT INTO AI VALUES(14, '小熊软糖', 2);
INSERT INTO AI VALUES(15, '奶茶加冰', 2);
INSERT INTO AI VALUES(16, '路过的猎人', 2);
INSERT INTO AI VALUES(17, '慢慢来', 1);
INSERT INTO AI VALUES(18, '今天也要努力', 1);
INSERT INTO AI VALUES(19, '咸鱼不翻身', 1);
INSERT INTO AI VALUES(20, '胖虎', 1);

-- The arena team of the AI players of each rank: one row per occupied grid position (1-9).
CREATE TABLE AITeam(Rank INTEGER, Pos INTEGER, HeroID INTEGER, Lv INTEGER, Step INTEGER);
INSERT INTO AITeam VALUES(1, 2, 4, 2, 1);
INSERT INTO AITeam VALUES(1, 5, 3, 2, 1);
INSERT INTO AITeam VALUES(2, 2, 1, 5, 1);
INSERT INTO AITeam VALUES(2, 5, 8, 5, 1);
INSERT INTO AITeam VALUES(2, 8, 11, 5, 1);
INSERT INTO AITeam VALUES(3, 1, 4, 10, 1);
INSERT INTO AITeam VALUES(3, 2, 6, 10, 1);
INSERT INTO AITeam VALUES(3, 5, 3, 10, 1);
INSERT INTO AITeam VALUES(3, 8, 7, 10, 1);
INSERT INTO AITeam VALUES(4, 1, 10, 16, 2);
INSERT INTO AITeam VALUES(4, 2, 1, 16, 2);
INSERT INTO AITeam VALUES(4, 5, 9, 16, 1);
INSERT INTO AITeam VALUES(4, 8, 7, 16, 1);
INSERT INTO AITeam VALUES(5, 1, 10, 22, 2);
INSERT INTO AITeam VALUES(5, 2, 6, 22, 2);
INSERT INTO AITeam VALUES(5, 3, 4, 22, 2);
INSERT INTO AITeam VALUES(5, 5, 2, 22, 2);
INSERT INTO AITeam VALUES(5, 8, 7, 22, 2);
INSERT INTO AITeam VALUES(6, 1, 10, 30, 3);
INSERT INTO AITeam VALUES(6, 2, 12, 30, 2);
INSERT INTO AITeam VALUES(6, 3, 6, 30, 2);
INSERT INTO AITeam VALUES(6, 5, 5, 30, 2);
INSERT INTO AITeam VALUES(6, 8, 7, 30, 2);
INSERT INTO AITeam VALUES(7, 1, 10, 40, 3);
INSERT INTO AITeam VALUES(7, 2, 12, 40, 3);
INSERT INTO AITeam VALUES(7, 3, 1, 40, 3);
INSERT INTO AITeam VALUES(7, 4, 9, 40, 3);
INSERT INTO AITeam VALUES(7, 5, 5, 40, 3);
INSERT INTO AITeam VALUES(7, 8, 7, 40, 3);

-- Loading-screen tips.
CREATE TABLE Tip(ID INTEGER PRIMARY KEY, Text TEXT);
INSERT INTO Tip VALUES(1, '关卡达成三星后就可以扫荡了。');
INSERT INTO Tip VALUES(2, '训练场里的战娘会随着时间提升等级。');
INSERT INTO Tip VALUES(3, '装备碎片集齐后会自动合成装备。');
INSERT INTO Tip VALUES(4, '重复获得的战娘会提升星级，星级越高属性越强。');
INSERT INTO Tip VALUES(5, '章节里收集足够的星星就能打开宝箱。');
INSERT INTO Tip VALUES(6, '体力每4分钟恢复1点。');
INSERT INTO Tip VALUES(7, '同一关卡每天可以挑战5次。');
INSERT INTO Tip VALUES(8, '竞技场里赢得星星可以提升段位。');
INSERT INTO Tip VALUES(9, '战娘达到一定等级或星级会开启新技能。');

-- Training: from level Lv on (up to the next row's Lv), each level takes Minutes of training, or
-- Price diamonds to finish at once.
CREATE TABLE Train(Lv INTEGER PRIMARY KEY, Minutes INTEGER, Price INTEGER);
INSERT INTO Train VALUES(1, 1, 2);
INSERT INTO Train VALUES(10, 2, 3);
INSERT INTO Train VALUES(20, 3, 4);
INSERT INTO Train VALUES(30, 4, 5);
INSERT INTO Train VALUES(40, 5, 6);
INSERT INTO Train VALUES(50, 6, 8);
INSERT INTO Train VALUES(60, 8, 10);
INSERT INTO Train VALUES(70, 10, 12);
INSERT INTO Train VALUES(80, 12, 14);
INSERT INTO Train VALUES(90, 15, 16);
