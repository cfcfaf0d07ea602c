/*
 * Sets up battle heroes plus two sort orders for hero lists, a reward record and a tiled
 * background. The two comparers sort HeroSave lists by team slot, quality, level and id, reading
 * the team slot from GameManager save data and hero rows from its local data. Hero extends Role.
 * Start builds its FairyGUI hp bar and hooks Spine animation events. StartRound picks a normal or
 * special skill and starts attackLogic, and the Spine events fired by that animation then call
 * Attack. LoseHp decides between death, relive and a plain hurt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Heroes with a nonzero IsOnBattle value come first, in ascending order of that value. The rest
/// follow by quality from high to low, then level from high to low, then table id from low to high.
/// </summary>
public class HeroComparerTrain : IComparer<HeroSave>
{
		public int Compare(HeroSave a, HeroSave b)
		{
				int tanum = GameManager.GetInstance().savedata.IsOnBattle(a.id);
				int tbnum = GameManager.GetInstance().savedata.IsOnBattle(b.id);
				HeroInfo atinfo = GameManager.GetInstance().localdata.GetHeroInfo(a.id);
				HeroInfo btinfo = GameManager.GetInstance().localdata.GetHeroInfo(b.id);
						// a is off the team and b is on it, so a goes after b.
						if (tanum == 0 && tbnum != 0)
						{
								return 1;
						}
						else if ((tanum == 0) == (tbnum == 0))
						{
								if (tanum != 0)
								{
										if (tanum > tbnum)
										{
												return 1;
										}
										else if (tanum == tbnum)
										{
												return 0;
										}
										else
										{
												return -1;
										}
								}
								else //都是非出战状态
								{
										// When both are off the team, a lower quality returns 1,
										// so higher quality values lead. Ties fall through to
										// level, then to id.
										if (atinfo.quality < btinfo.quality)
										{
												return 1;
										}
										else if (atinfo.quality == btinfo.quality)
										{
												if (a.lv < b.lv)
												{
														return 1;
												}
												else if (a.lv == b.lv)
												{
														// Final tie-break on table id, with the smaller id
														// first. Equal ids compare as 0.
														if (atinfo.id > btinfo.id)
														{
																return 1;
														}
														else if (atinfo.id == btinfo.id)
														{
																return 0;
														}
														else
																return -1;
												}
												else
												{
														return -1;
												}
										}
										else
										{
												return -1;
										}
								}
						}
						
						// Only reached when a is on the team and b is not, which puts a first.
						return -1;
		
		}		
}
/// <summary>
/// Orders heroes for the team list: off the team before on it, then higher quality first; heroes
/// alike in both compare as 0.
/// </summary>
public class HeroComparerTeam : IComparer<HeroSave>
{
		public int Compare(HeroSave a, HeroSave b)
		{
				// For the same reference, this skips the save and table lookups.
				if (a == b)
				{
						return 0;
				}
				
				int tanum = GameManager.GetInstance().savedata.IsOnBattle(a.id);
				int tbnum = GameManager.GetInstance().savedata.IsOnBattle(b.id);
				HeroInfo atinfo = GameManager.GetInstance().localdata.GetHeroInfo(a.id);
				HeroInfo btinfo = GameManager.GetInstance().localdata.GetHeroInfo(b.id);
				if (tanum != 0 && tbnum == 0)
				{
						return 1;
				}
				else if ((tanum == 0) == (tbnum == 0) && atinfo.quality < btinfo.quality)
				{
						return 1;
				}
				else if ((tanum == 0) == (tbnum == 0) && atinfo.quality == btinfo.quality)
				{
						return 0;
				}
				// Reached when a is off the team and b is on it, or when both share a status and a
				// has the higher quality.
				return -1;
		}		
}
/// <summary>
/// Holds one reward and its action type. The hero, equipment and skill fields are filled in later
/// through the setters, and UpCount starts at 1.
/// </summary>
public class RewardProcess
{
		public Reward rewarddata;
		public RewardActionType actiontype;
		public HeroSave herosave;
		public EquipSave equipsave;
		public int heroskillid;
		public int UpCount = 1;
		public RewardProcess(Reward _reward,RewardActionType  _actiontype)
		{
				this.rewarddata = _reward;
				this.actiontype = _actiontype;
		}
		public void SetHeroSave(HeroSave _herosave)
		{
				// Keeps a new HeroSave built from the argument, not the caller's reference;
				// SetEquipSave does the same for equipment.
				this.herosave = new HeroSave(_herosave);
		}
		public void SetEquipSave(EquipSave _equipsave)
		{
				this.equipsave = new EquipSave(_equipsave);
		}
}
public class Hero : Role
{
				public HeroInfo info;
				public override void Start ()
				{
						base.Start ();

						// The bar starts hidden. It goes under the battle panel's component when
						// the panel has a transform, and otherwise straight under the UI root.
						hpslider = FairyGUI.UIPackage.CreateObject("battle", "hp01").asProgress;

								if(BattlePanel.GetInstance().transform)
								{
										BattlePanel.GetInstance().gcom.AddChild(hpslider);
								}
								else
								{
										FairyGUI.GRoot.inst.AddChild(hpslider);
								}

						hpslider.visible = false;
					 	// The sp bar sits inside the hp bar, with a fire effect wrapped as a
					 	// native object in its fx graph.
					 	spslider = hpslider.GetChild("sp").asProgress;
						GameObject fxgo = (GameObject)GameObject.Instantiate(Resources.Load("hylm/fx/sp_fire"));
						FairyGUI.GoWrapper spfx = new FairyGUI.GoWrapper(fxgo);
						spslider.GetChild("fx").asGraph.SetNativeObject(spfx);
						// Heroes always use controller index 0. Monster switches to index 1 when
						// it has no special attack.
						hpslider.GetController("c1").SetSelectedIndex(0);
						FairyGUI.GGroup bufflist = hpslider.GetChild("buff").asGroup;
						// Every child in the buff group goes into the inherited bufflist and stays
						// hidden until it is needed.
						for (int count = hpslider.numChildren, i = 0; i < count; i++)
						{
								FairyGUI.GObject child = hpslider.GetChildAt(i);
								if (child.group == bufflist)
								{
										this.bufflist.Add(child.asCom);
										child.visible = false;
								}
						}
						
						// Spine animation events drive HandleEvent, and that is where hits are
						// actually applied.
						skeleton.state.Event += HandleEvent;

						if (attribute.startSp)
								attribute.sp = 100;
						if (BattleManager.GetInstance ().battletype == BattleType.AI)
						{
							// AI battles triple max hp and fill it; for example, maxhp 500 becomes
							// hp = maxhp = 1500.
							attribute.hp = attribute.maxhp = attribute.maxhp * 3;
						}
						RefreshSlider(true);
				}

				void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
				{
						// An event name ending in '#' marks a hit that must not kill
						// (currentskillCanDead false). Any other name allows a kill.
						if (e.Data.name[e.Data.name.Length - 1] == '#')
						{
								currentskillCanDead = false;
						}
						else
						{
								currentskillCanDead = true;
						}
						switch (e.Data.name)
						{
								case "test":
										
										break;
								case "attack1":
                				case "attack1#":
										case "attack2":
										case "attack2#":
												case "attack3":
												case "attack3#":
										// Plain attack events hit the whole target list. The _1,
										// _2 and _3 variants hit only the front, middle or back
										// column.
										Attack();
										break;
								case "attack1_1":
								case "attack2_1":
										Attack(BattleColumn.FRONT);
										break;
								case "attack1_2":
								case "attack2_2":
										Attack(BattleColumn.MIDDLE);
										break;
								case "attack1_3":
								case "attack2_3":
										Attack(BattleColumn.BACK);
										break;
								case "dead":
										// A pending relive freezes the skeleton on its dead pose
										// instead of destroying the object.
										if(relive)
										{
												skeleton.timeScale = 0;
										}
										else
										{
												Destroy(gameObject);
										}
										break;
								default:
      									break;
						}
				}

				public override void Init(int id, int standindex)
				{
						base.Init(id,standindex);
						info = GameManager.GetInstance().localdata.GetHeroInfo(id);
						// Table stats are applied only to real heroes outside guide battles.
						// LoadAIAttribute can fill attribute from a save instead.
						if (this.type == RoleType.HERO&&BattleManager.GetInstance().battletype!=BattleType.GUIDE)
						{
							attribute.Init(info);
						}
				}

				public void LoadAIAttribute(HeroSave save)
				{
						attribute.Init( save);
				}

				public override void FixedUpdate()
				{
						base.FixedUpdate();
						// Each physics step pins the hp bar to the screen point of the child named
						// hp, so the bar follows the unit.
						if ((hpslider != null) && (hpslider.displayObject.gameObject !=null))
								hpslider.displayObject.gameObject.transform.position = UIControlG.GetInstance().WorldToUIPoint(transform.FindChild("hp").position);

				}
				/// <summary>
				/// 掉血，致死时调用
				/// </summary>
				public override losehpReturn LoseHp(float att, bool crital, int critalDmgup, int finalDmgup, string hitfx,bool ispoison,bool nodef,bool candead)
				{
						// The default result (no damage, not dead) is returned while a relive is
						// pending or the dead animation is playing, so further hits change
						// nothing.
						losehpReturn re=new losehpReturn();
					   if(relive)
						{
							return re;
						}
					if (skeleton.state.GetCurrent(0).animation.name == "dead")
					{
						return re;
					}
						int lastHp = attribute.hp;
						base.LoseHp(att, crital, critalDmgup, finalDmgup, hitfx, ispoison,nodef,candead);
						// realdmg is the hp actually lost across the base call; for example, 300
						// before and 120 after gives 180.
						re.realdmg = (lastHp - attribute.hp);
					
			
						if (attribute.hp <= 0)//死亡
						{
							relive = false;
							if(attribute.relivecount==0)
							relive = Random.Range(0, 100) < attribute.relivePer;
							if (!relive) {
								if (hpslider != null && candead)
								hpslider.Dispose ();
							// When candead is false, the hero plays hurt, queues idle and keeps
							// its bar.
							if (candead) {
								SetAniamtion ("dead", true, false);
								// deadNotDestroy keeps the body on screen: the animation is
								// advanced 0.4 seconds and frozen, and HeroDead is not called.
								if (deadNotDestroy) {
									skeleton.Update (0.4f);
									skeleton.state.TimeScale = 0;
								} else {
									BattleManager.GetInstance ().HeroDead (this);
								}
								re.dead = true;
								return re;
							} else {
								SetAniamtion ("hurt", true, false);
								AddAniamtion ("idle", getAnimationLength ("hurt"));
								return re;
							}

						}
						else {
							// On relive, the dead animation plays, the bar hides and hp refills to
							// max. The dead event then freezes the skeleton instead of destroying
							// it.
							SetAniamtion("dead", true, false);
							hpslider.visible=false;
							attribute.hp = attribute.maxhp;
							return re;
						}
						}
					else {
						return re;
                        }
				}

				public void EnterScene()
				{
						// Heroes start 8 units left of their slot, plus 1 more for slots 1, 4 and
						// 7 or 2 more for slots 2, 5 and 8. Slot 5, for example, starts at x - 10.
						// Other types mirror this to the right.
						speed = 4;
						if (type == RoleType.HERO)
						{
								transform.position = new Vector3(transform.position.x - 8, transform.position.y);
								if (standindex == 1 || standindex == 4 || standindex == 7)
								{
										transform.position = new Vector3(transform.position.x - 1, transform.position.y);
								}
								if (standindex == 2 || standindex == 5 || standindex == 8) ///2 5 8
								{
										transform.position = new Vector3(transform.position.x - 2, transform.position.y);
								}
		
						}
						else 
						{
								transform.position = new Vector3(transform.position.x + 8, transform.position.y);
								if (standindex == 1 || standindex == 4 || standindex == 7)
								{
										transform.position = new Vector3(transform.position.x + 1, transform.position.y);
								}
								if (standindex == 2 || standindex == 5 || standindex == 8) ///2 5 8
								{
										transform.position = new Vector3(transform.position.x + 2, transform.position.y);
								}
						}
				}
				
				public override void  Win()
				{
						base.Win();
						talkCom = BattleManager.GetInstance().InitTalk01(GameManager.GetInstance().RandomWinTalk(type));
				}

				public void CheckStartRound()
				{
						// A poisoned unit spends its turn on poison: one round is used, BePoisoned
						// runs, and the poison object is destroyed on the last round. StartRound
						// is not called.
						if (poisonround>0)
						{
								poisonround--;
								StartCoroutine(BePoisoned());
								if (poisonround == 0)
										Destroy(poison);

						}
						else
						{	
								againcount = 0;
								StartRound();
						}

				}

				public override void StartRound()
				{
						// 一般攻击
						SkillInfo normalatk = GameManager.GetInstance().localdata.GetSkillInfo(info.normalattack);
						// 若有专属技
						SkillInfo specialattack = GetSkillAttack();

						// 计算攻击类型
						string attackanim = "attack1";

 
						normalattack = true;

						// A special attack needs sp of at least 100 and an ATTACK-type skill.
						// Recover and shield skills are used only when they currently have
						// targets; otherwise the normal attack runs.
						if (attribute.sp >= 100 && specialattack != null)
						{
								if (specialattack.attacktype == AttackType.RECOVER ||
										specialattack.attacktype == AttackType.SHIELD)
								{
										if (BattleManager.GetInstance().GetAttackTarget(type, specialattack).Count > 0)
												normalattack = false;
								}
								else
								{
										normalattack = false;
								}
						}
						else
						{
								normalattack = true;
						}
				
						if (normalattack)
						{
								currentskill = normalatk;
								targetlist = BattleManager.GetInstance().GetAttackTarget(type, currentskill);
						}
						else
						{
								currentskill = specialattack;
								targetlist = BattleManager.GetInstance().GetAttackTarget(type, currentskill);
								attackanim = "attack2";
								// For a special attack, the background dims, the caster and
								// targets change color, skill mode turns on, and a guide step
								// advances if the guide is waiting.
								BattleManager.GetInstance().ChangeBGColor(new Color(0.3137255f, 0.3137255f, 0.3137255f));
								BattleManager.GetInstance().ChangeSkeletonColor(this, targetlist);
								BattlePanel.GetInstance().SkillMode(true);
							    if(Guide02.GetInstance().showPower)
									Guide02. GetInstance().GoOnGuide();

									// Heroes of quality A or above play one of three voice clips,
									// picked at random.
									if (info.quality >= Quality.A)
									{
									
										List<string> epsound = new List<string>();
										epsound.Add("chungsoon_1-15");
										epsound.Add("chungsoon_1-7");
										epsound.Add("chungsoon_1-11");
									
										AudioManager.GetInstance().PlaySound(epsound[Random.Range(0,epsound.Count)]);
									}

								if(BattleManager.GetInstance().battletype==BattleType.GUIDE)
								{
									GuideBattlePanel.GetInstance().skillpanel.Refresh(info.icon,true,currentskill.name);
								}
								else
								{
								BattlePanel.GetInstance().skillpanel.Refresh(info.icon,type==RoleType.HERO,currentskill.name);
								}
								bool free = false;
								// freeskillPer is the percent chance of keeping sp after a
								// special; otherwise sp resets to 0.
								if (Random.Range(0, 100) < attribute.freeskillPer)
								{
										free = true;
								}
								if (!free)
										attribute.sp = 0;

						}
						
						speed = 10;
						base.StartRound();
						// With no targets, the round ends after base.StartRound and nothing is
						// animated.
						if (targetlist.Count == 0)
								return;
								
								
						// Earlier coroutines stop first. The callback plays the skill sound unless
						// it is "0", then the attack animation, with idle queued after the
						// animation's length.
						StopAllCoroutines();
						StartCoroutine(attackLogic(delegate(){
								if(currentskill.soundonce!="0")
								AudioManager.GetInstance().PlaySound(currentskill.soundonce);
						SetAniamtion(attackanim, true, false);
						AddAniamtion("idle", getAnimationLength(attackanim));
						},currentskill.standpostype));
				}

				public void CheckRoundStartSkill(int count)
				{
						// realindex counts only round-start buff skills, so count is 1-based over
						// them. With skills [ATTACK, RoundStartAttUp, RoundStartDefUp] and count
						// 2, DefUp runs.
						int realindex = 0;
						for (int i = 0; i <attribute.skilllist.Count; i++)
						{
							switch(attribute.skilllist[i].skilltype )
								{
							case SkillType.RoundStartAttUp:
									break;
							case SkillType.RoundStartDefUp:
									break;
							case SkillType.RoundStartRecoverHp:
									break;
								default:
									continue;
							}
						
							
							realindex++;
							if (realindex == count)
							{
									currentskill = attribute.skilllist[i];
									string attackanim = "attack3";
                                    // Falls back to attack2 when the skeleton has no attack3
                                    // animation.
                                    if (skeleton.skeleton.data.FindAnimation("attack3") == null)
                                    {
                                        attackanim = "attack2";
                                        Debug.LogWarning("应该有单独动画 ，需要陈工做一下");
                                    }
								targetlist = BattleManager.GetInstance().GetAttackTarget(type, currentskill);
									if (targetlist.Count == 0)
									{
											// A skill with no targets hands its place to the next
											// matching skill.
											realindex--;
											continue;
									}
									normalattack = true;
									StartCoroutine(attackLogic(delegate()
									{
									if(currentskill.soundonce!="0")
									AudioManager.GetInstance().PlaySound(currentskill.soundonce);
						     		// waitActionOver starts after this StopAllCoroutines call, so
						     		// that stop does not cancel it.
						     		StopAllCoroutines();
							
									SetAniamtion(attackanim, true, false);
									
									AddAniamtion("idle", getAnimationLength(attackanim));
								StartCoroutine(waitActionOver());
									},StandPosType.DONTMOVE));
							
									break;
							}
						}

				}

				/// <summary>
				/// 获取角色的含“attack”技能
				/// </summary>
				/// <returns></returns>
				SkillInfo GetSkillAttack()
				{
						// The first ATTACK-type skill in table order wins. Null means StartRound
						// always uses the normal attack.
						for (int i = 0; i < info.skilllist.Count; i++)
						{
								SkillInfo myinfo = GameManager.GetInstance().localdata.GetSkillInfo(info.skilllist[i]);
					
								if (myinfo.skilltype == SkillType.ATTACK)
								{
										return myinfo;
								}
						}
						return null;
				}
		}
/// <summary>
/// 绘制数个图片来充满场景
/// </summary>
		public class Map : MonoBehaviour {
				public int Pixelunit;
				void Start () {
				
				}
				
				// Update is called once per frame
				void Update () {
				
				}

				public void RefreshPos()
				{
						// Tile counts cover a 1136 by 640 area, rounded up; for example, Pixelunit
						// 256 gives numX = ceil(4.44) = 5.
						int numX = Mathf.CeilToInt(1136f / Pixelunit);
						int numY = Mathf.CeilToInt(640f / Pixelunit);
						int tempi = 0;
						int tempj = 0;
						int count = 0;
						// Children are placed row by row. tempi walks the columns up to numX, then
						// wraps to 0 while tempj moves down one row. Offsets are Pixelunit divided
						// by 100, so 256 steps 2.56 units, and names read map(row,column),
						// starting at map(1,1).
						foreach (Transform map in transform)
						{
								count++;

								map.name = "map(" + (tempj + 1) + "," + (tempi + 1) + ")";
								map.localPosition = new Vector3(tempi * Pixelunit / 100.0f, tempj * -Pixelunit / 100.0f);
								if (tempi + 1 < numX)
								{
										tempi++;
								}
								else
								{
										tempi = 0;
										tempj++;
								}

						}
				}
		}
