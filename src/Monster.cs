/*
 * Runs enemy units in battle, using Role as the base and reading stats and animation names from a
 * MonsterInfo table row. Start creates either a boss bar fixed near the top of the screen with a
 * separate buff strip, or an ordinary bar that follows the unit. It then hooks Spine events so
 * attack animations call Attack. StartRound picks a normal or special skill and launches
 * attackLogic. LoseHp handles death and relive, with boss-only steps such as clearing
 * BattlePanel.bossHp, a cry and BattleManager.Slow.
 */
using UnityEngine;
using DG.Tweening;
public class Monster :Role
{
		public MonsterInfo  info; //所属怪物信息
		private GameObject MainCamera;
		private FairyGUI.GComponent buffboss;
		public override void Start ()
		{
				base.Start();
				// type is forced to MONSTER here, after base.Start has run.
				type = RoleType.MONSTER;
					if (info.boss)
					{
							MainCamera = GameObject.Find("Main Camera").gameObject;
							hpslider = FairyGUI.UIPackage.CreateObject("battle", "hpBoss").asProgress;
						// The boss bar is centered horizontally at one 7.5th of the screen height
						// and is never moved per frame. FixedUpdate moves only buffboss instead.
						hpslider.SetPosition(FairyGUI.GRoot.inst.width/2,FairyGUI.GRoot.inst.height/7.5f,0);
									if(BattlePanel.GetInstance().transform)
									{
										BattlePanel.GetInstance().gcom.AddChild(hpslider);
									}
									else
									{
										FairyGUI.GRoot.inst.AddChild(hpslider);
									}
							hpslider.visible = false;
							attribute.boss = true;
							// LoseHp clears this bossHp registration when the boss dies with
							// candead set.
							BattlePanel.GetInstance().bossHp = hpslider;
							spslider = hpslider.GetChild("sp").asProgress;
							GameObject fxgo = (GameObject)GameObject.Instantiate(Resources.Load("hylm/fx/sp_fireBoss"));
							FairyGUI.GoWrapper spfx = new FairyGUI.GoWrapper(fxgo);
							spslider.GetChild("fx").asGraph.SetNativeObject(spfx);

							AudioManager.GetInstance().ChangeBGM("11_dungeon_boss_bgm_loop");

						    // Boss buff icons sit in a separate buffBoss component inside the bar,
						    // and its buff-group children fill bufflist, hidden.
						    buffboss = FairyGUI.UIPackage.CreateObject("battle", "buffBoss").asCom;
							hpslider.AddChild(buffboss);
    					FairyGUI.GGroup bufflist = buffboss.GetChild("buff").asGroup;
							for (int count = buffboss.numChildren, i = 0; i < count; i++)
							{
									FairyGUI.GObject child = buffboss.GetChildAt(i);
									if (child.group == bufflist)
									{
											this.bufflist.Add(child.asCom);
											child.visible = false;
									}
							}
					}
					else
					{
							hpslider = FairyGUI.UIPackage.CreateObject("battle", "hp01").asProgress;
							// Ordinary bars go straight under the UI root, while Hero and boss
							// bars prefer the battle panel.
							FairyGUI.GRoot.inst.AddChild(hpslider);
							hpslider.visible = false;
							if (GetSkillAttack() != null)//有专属技
							{
									spslider = hpslider.GetChild("sp").asProgress;
									GameObject fxgo = (GameObject)GameObject.Instantiate(Resources.Load("hylm/fx/sp_fire"));
									FairyGUI.GoWrapper spfx = new FairyGUI.GoWrapper(fxgo);
									spslider.GetChild("fx").asGraph.SetNativeObject(spfx);
									// Monsters with a special attack gain sp at addspspeed 1.7.
									// Those without one switch the bar controller to index 1.
									attribute.addspspeed = 1.7f;
							}
							else //没有专属技
							{
								hpslider.GetController("c1").SetSelectedIndex(1);
							}
						FairyGUI.GGroup bufflist = hpslider.GetChild("buff").asGroup;
						for (int count = hpslider.numChildren, i = 0; i < count; i++)
						{
								FairyGUI.GObject child = hpslider.GetChildAt(i);
								if (child.group == bufflist)
								{
										this.bufflist.Add(child.asCom);
										child.visible = false;
								}
						}
					}

						sizeOffset = info.sizeoffset;
						skeleton.state.Event += HandleEvent;
				if(attribute.startSp)
					attribute.sp = 100;
						RefreshSlider(true);
				}
		void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
				{
						// As in Hero, a trailing '#' marks a hit that cannot kill.
						if (e.Data.name[e.Data.name.Length-1] == '#')
						{
								currentskillCanDead = false;
						}
						else
						{
								currentskillCanDead = true;
						}
			switch (e.Data.name)
							{
               				case "attack1":
                				case "attack1#":
										case "attack2":
										case "attack2#":
										case "attack3":
										case "attack3#":
										case "attack4":
										case "attack5":
										case "attack6":
										case "attack7":
										case "buff":
										Attack();
										// A boss special attack shakes the main camera on each of
										// these events, for 1 second with strength (0.3, 0.1,
										// 0.05) and a linear ease.
										if(info.boss&&!normalattack)
											DG.Tweening.ShortcutExtensions.DOShakePosition(MainCamera.transform,1.0f, new Vector3(0.3f,0.1f,0.05f)).SetEase(Ease.Linear).OnComplete(delegate()
											{
											});
												break;
								case "attack1_1":
								case "attack2_1":
								// attack5 also has front, middle and back column events for
								// monsters.
								case "attack5_1":
										Attack(BattleColumn.FRONT);
												break;
								case "attack1_2":
								case "attack2_2":
								case "attack5_2":
									Attack(BattleColumn.MIDDLE);
												break;
								case "attack1_3":
								case "attack2_3":
								case "attack5_3":
									Attack(BattleColumn.BACK);

												break;
								case "dead":
									// A pending relive freezes the skeleton on its dead pose
									// instead of destroying it.
									if(relive)
									{
										skeleton.timeScale = 0;
									}
								else{
									Destroy(gameObject);
								}

										break;
								
								default:
										break;
						}
				}
		public override void Init (int id,int standindex)
		{
			base.Init (id,standindex);
			info = GameManager.GetInstance().localdata.GetMonsterInfo(id);
		}

		public void LoadAIAttribute(int lv,int step)
		{
        attribute.Init(info, lv, step);
		}

		public override void FixedUpdate ()
		{
				base.FixedUpdate ();
			if ((hpslider != null) && (hpslider.displayObject.gameObject !=null))
		{
						// Bosses keep their bar fixed and move only the buff strip to the unit's
						// hp point.
						if (!info.boss)
							{
						hpslider.displayObject.gameObject.transform.position = UIControlG.GetInstance().WorldToUIPoint(transform.FindChild("hp").position);
							}
							else
							{
								buffboss.displayObject.gameObject.transform.position = UIControlG.GetInstance().WorldToUIPoint(transform.FindChild("hp").position);
						}
						
					}
			}
			/// <summary>
			/// 掉血，致死时调用
			/// </summary>
			public override losehpReturn LoseHp(float att, bool crital, int critalDmgup, int finalDmgup, string hitfx, bool ispoison, bool nodef, bool candead)
			{
					losehpReturn re=new losehpReturn();
			     	// Hits are ignored while a relive is pending or the dead animation is playing,
			     	// and the default result is returned.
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
					re.realdmg = (lastHp - attribute.hp);

					if (attribute.hp <= 0)//死亡
					{
						relive = false;
						// The relive roll runs only at relivecount 0, as a relivePer percent
						// chance over ints 0..99.
						if(attribute.relivecount==0)
						relive = Random.Range(0, 100) < attribute.relivePer;
						if (!relive)
						{
								
								if (hpslider != null && candead)
								{
										hpslider.Dispose();
										// bossHp is cleared only when candead allows the bar to be
										// disposed.
										if (info.boss)
										{
												BattlePanel.GetInstance().bossHp = null;
										}
								}
							if (candead)
							{
									SetAniamtion("dead", true, false);
									BattleManager.GetInstance().MonsterDead(this);

									// Bosses play a cry and call Slow. Other monsters play their
									// deadsound unless it is "0".
									if (info.boss)
									{
											AudioManager.GetInstance().PlaySound("boss_cry_boar");
											BattleManager.GetInstance().Slow();

								}
								else
								{
									if (info.deadsound != "0")
											AudioManager.GetInstance().PlayMonsterSound(info.deadsound);
								}
								re.dead = true;
								return re;
							}
							else
							{
									// When candead is false, the monster plays hurt, then idle,
									// and is not reported dead.
									SetAniamtion("hurt", true, false);
									AddAniamtion("idle", getAnimationLength("hurt"));
									return re;
							}

						}
						else
						{
							// On relive, the dead animation plays, the bar hides and hp refills.
							// The dead event then freezes the skeleton.
							SetAniamtion("dead", true, false);
							hpslider.visible = false;
							attribute.hp = attribute.maxhp;
								return re;
						}
					}
				else
				{
					return re;
				}
		}
		
		public void EnterScene(int round)
		{
				// Monsters walk in at speed 1.3, doubled to 2.6 after round 1. They start 3 units
				// right of their slot, plus 0.5 for slots 1, 4 and 7 or 1 for slots 2, 5 and 8;
				// slot 8 starts at x + 4.
				speed = 1.3f;
				if (round > 1)
				{
						speed = speed * 2;
				}
				transform.position = new Vector3(transform.position.x + 3, transform.position.y);
				if (standindex == 1 || standindex == 4 || standindex == 7)//1 4 7
				{
						transform.position = new Vector3(transform.position.x + 0.5f, transform.position.y);
				
				}
				if (standindex == 2 || standindex == 5 || standindex == 8)//2 5 8
				{
						transform.position = new Vector3(transform.position.x + 1f, transform.position.y);
				
				}
		}
		public override void Win()
		{
				base.Win();
				// Bosses show no victory talk.
				if(!info.boss)
				talkCom = BattleManager.GetInstance().InitTalk01(GameManager.GetInstance().RandomWinTalk(type));
		}

		public void CheckStartRound()
		{
		
				// A poisoned monster spends the turn on poison and skips StartRound, destroying
				// the poison object on its last round.
				if (poisonround > 0)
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
		public override void StartRound ()
		{

				// 一般攻击
				SkillInfo normalatk = GameManager.GetInstance().localdata.GetSkillInfo(info.normalattack);
						// 若有专属技
						SkillInfo specialattack = GetSkillAttack(); 
				
						// 计算攻击类型
						string attackanim = "attack1";
				
		normalattack = true;

					  bool sprecover = false;
					 
					  // sprecover is true once sp reaches 100, and the special attack also needs
					  // an ATTACK-type skill.
					  sprecover = attribute.sp >= 100;
					 
						if (sprecover && specialattack != null)
						{
								if (specialattack.attacktype == AttackType.RECOVER ||
										specialattack.attacktype == AttackType.SHIELD)
								{
										// Recover and shield specials run only when they currently
										// have targets.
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
									// Table animation names replace the defaults, and "0" means
									// use the default. Normal attacks default to attack1. Specials
									// default to attack2 on bosses and attack1 on others.
									if (info.attackanim != "0")
											attackanim = info.attackanim;
									else
										attackanim = "attack1";
						}
						else
						{
								currentskill = specialattack;
								targetlist = BattleManager.GetInstance().GetAttackTarget(type, currentskill);
								if (info.boss)
								{
										if (info.skillanim != "0")
												attackanim = info.skillanim;
										else
												attackanim = "attack2";
								}
								else//小怪
								{
										if (info.skillanim != "0")
												attackanim = info.skillanim;
										else
												attackanim = "attack1";
								}
								BattleManager.GetInstance().ChangeBGColor(new Color(0.3137255f, 0.3137255f, 0.3137255f));
								BattleManager.GetInstance().ChangeSkeletonColor(this, targetlist);
						// Guide battles refresh the guide skill panel and skip SkillMode; other
						// battles turn SkillMode on. Monsters always pass false where Hero passes
						// whether it is a HERO.
						if(BattleManager.GetInstance().battletype == BattleType.GUIDE)
						{
							GuideBattlePanel.GetInstance().skillpanel.Refresh(info.icon,false,currentskill.name);
						}
						else
						{
								BattlePanel.GetInstance().SkillMode(true);
							BattlePanel.GetInstance().skillpanel.Refresh(info.icon,false,currentskill.name);
						}
								bool free = false;
								// freeskillPer is the percent chance of keeping sp after a
								// special.
								if (Random.Range(0, 100) < attribute.freeskillPer)
								{
										free = true;
								}
								if (!free)
										attribute.sp = 0;
						}
						// Approach speed scales with the table's movespeed; for example, 0.8 gives
						// 8.
						speed = 10*info.movespeed;
						base.StartRound();
						// With no targets, the round ends without an attack animation.
						if (targetlist.Count == 0)
								return;

								
						StopAllCoroutines();
						StartCoroutine(attackLogic(delegate(){
								if(currentskill.soundonce!="0")
									AudioManager.GetInstance().PlaySound(currentskill.soundonce);
								SetAniamtion(attackanim, true, false);
								AddAniamtion("idle", getAnimationLength(attackanim));
						},currentskill.standpostype));

				
		
		}
	
		/// <summary>
		/// Runs the count-th round-start buff skill (1-based) among the attack-up, defense-up and
		/// recover-hp skills, as Hero does.
		/// </summary>
		public void CheckRoundStartSkill(int count)
		{
				int realindex = 0;
				///只要buff
				for (int i = 0; i <attribute.skilllist.Count; i++)
				{
                    				// find marks the three round-start buff types, and any other
                    				// skill is skipped without being counted.
                    				bool find=false;
						switch(attribute.skilllist[i   ].skilltype )
						{
						case SkillType.RoundStartAttUp:
                            find = true;
                        break;
                    					case SkillType.RoundStartDefUp:
                            find = true;
                        break;
                    					case SkillType.RoundStartRecoverHp:
                            find = true;
                        break;
						}
				if(!find)
					continue;
				
					
					realindex++;
					if (realindex == count)
					{
							currentskill = attribute.skilllist[i];
								string attackanim = "buff";
                // Falls back to attack1 when the skeleton has no buff animation.
                if (skeleton.skeleton.data.FindAnimation("buff") == null)
                    attackanim = "attack1";
							targetlist = BattleManager.GetInstance().GetAttackTarget(type, currentskill);
							if (targetlist.Count == 0)
							{
									// Skipped, so the next matching skill can reach count instead.
									realindex--;
									continue;
							}
								normalattack = true;
							StartCoroutine(attackLogic(delegate()
							{

							if(currentskill.soundonce!="0")
							AudioManager.GetInstance().PlaySound(currentskill.soundonce);
							// waitActionOver starts after this stop, so the stop does not cancel
							// it.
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
			// Returns the first ATTACK-type skill in table order, or null. Start uses null to
			// choose the bar layout without sp.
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
