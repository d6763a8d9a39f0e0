/*
 * Sends form posts to a game server and applies each reply to shared client state. A caller runs
 * the SendData coroutine with an address, a WWWForm or WWWFormSec, and a NetDataHash. The
 * coroutine adds player id, token and version to the form, posts it, and waits; it then either
 * retries once or parses the reply as JSON into the hash. The reply's v, ERR and rc keys decide
 * whether the call ends early with a popup or a PlayerData call. Otherwise, recognised keys are
 * copied into PlayerData, PlayerUnionData, Timer and other singletons. Start keeps a single
 * persistent instance in the static field.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NetDatatransformer : MonoBehaviour {

		/// <summary>
		/// Static, so NonSerialized keeps it out of serialized data; it points at the first
		/// instance whose Start ran.
		/// </summary>
		[System.NonSerialized]
		public static NetDatatransformer singleTon;
		
		/// <summary>
		/// Response codes that get a generic popup: for an rc value X found here, SendData looks up
		/// the localized string RC_X and fails the request without calling DataSuck.
		/// </summary>
		public System.Collections.Generic.List<string> gentelRC = new System.Collections.Generic.List<string>();
		
		/// <summary>
		/// When true, every reply text that arrives without a network error is logged before it is
		/// parsed.
		/// </summary>
		public bool debug;

		/// <summary>
		/// The first instance to run Start claims singleTon and survives scene loads; any later
		/// instance destroys its own GameObject. The implicit bool test on a Unity object also
		/// treats a destroyed former instance as absent, so a new one can take over.
		/// </summary>
		public virtual void Start (){
			if(!singleTon){
				singleTon = this;
				
				Object.DontDestroyOnLoad(gameObject);
			} else {
				if(singleTon != this){
					Object.Destroy(gameObject);
				}
			}
		}

		public virtual void Update (){
		}

		/// <summary>
		/// Disposes the request only while it is still in flight; a finished request is left
		/// untouched, so its results stay readable.
		/// </summary>
		public virtual void YieldDestroyWWW ( WWW www  ,   float timeOut  ){
			if(!www.isDone){
				www.Dispose();
			}
		}

		/// <summary>
		/// Waits on the five-argument overload with needSec false, so a relative address gets the
		/// GlobalOption.serviceAd prefix.
		/// </summary>
		public virtual IEnumerator SendData ( string address  ,   object sendData  ,   NetDataHash returnHash  ,   bool needAsshole  ){
			yield return StartCoroutine(SendData(address, sendData, returnHash, needAsshole, false));
		}

		/// <summary>
		/// The while loop runs at most twice: retry starts at 1, and a network error on the first
		/// attempt drops it to 0 and loops. A second error gives up. Every other exit is a break or
		/// yield break, so a reply that arrives is parsed exactly once.
		/// </summary>
		public virtual IEnumerator SendData ( string address  ,   object sendData  ,   NetDataHash returnHash  ,   bool needAsshole  ,   bool needSec  ){
			var retry = 1;
			WWWForm form = null;
			while (true)
			{
				// This is an exact type match, so a subclass of WWWForm does not count as one. A
				// sendData that is neither type sets isValid false and ends before any request is
				// made.
				bool isEqual = sendData.GetType() == typeof(WWWForm);
				if(isEqual){
					form = sendData as WWWForm;
					// uid and token are added only when PlayerData exists and holds a non-empty
					// value, so a request made before these are set carries neither; v is always
					// added.
					if(PlayerData.singleTon && !string.IsNullOrEmpty(PlayerData.singleTon.playerId)){
						form.AddField("uid", PlayerData.singleTon.playerId);
					}
					if(PlayerData.singleTon && !string.IsNullOrEmpty(PlayerData.singleTon.playerToken)){
						form.AddField("token", PlayerData.singleTon.playerToken);
					}
					form.AddField("v", GlobalOption.playerVersion);
				} else {
					bool isEqual2 = sendData.GetType() == typeof(WWWFormSec);
					if(isEqual2){
						WWWFormSec formSec = sendData as WWWFormSec;
						if(PlayerData.singleTon && !string.IsNullOrEmpty(PlayerData.singleTon.playerId)){
							formSec.AddField("uid", PlayerData.singleTon.playerId);
						}
						if(PlayerData.singleTon && !string.IsNullOrEmpty(PlayerData.singleTon.playerToken)){
							formSec.AddField("token", PlayerData.singleTon.playerToken);
						}
						formSec.AddField("v", GlobalOption.playerVersion);
						// All three fields are added before CRC32Encrypt is called, and myForm is
						// read only after that call; this form is the one posted below.
						formSec.CRC32Encrypt();
						form = formSec.myForm;
					} else {
						returnHash.isValid = false;
						yield break;
					}
				}
				
				Hashtable headers = form.headers;
				byte[] rawData = form.data;
				headers["enctype"] = "multipart/form-data";
				WWW w = null;
				if(address.Contains ("http://")){
					w = new WWW(address, rawData, headers);
				} else {
					if(needSec){
						w = new WWW(GlobalOption.serviceSecAd + address, rawData, headers);
					} else {
						w = new WWW(GlobalOption.serviceAd + address, rawData, headers);
					}
				}
				// With needAsshole set, the popup callback is cleared and CallAsshole is shown
				// before the wait. CancelAsshole follows right after the wait, on both success and
				// error.
				if(needAsshole){
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallAsshole(string.Empty);
				}
				yield return w;
				if(needAsshole){
					PopupManager.CancelAsshole();
				}
				// A null returnHash is replaced by a fresh instance, so the parsing below always
				// has a target.
				if(returnHash == null){
					returnHash = new NetDataHash();
				}
				if(!string.IsNullOrEmpty(w.error)){
					// First failure: retry goes from 1 to 0, and the loop builds and posts the
					// request again.
					if(retry>0){
						retry--;
					} else {
						// Second failure: the error and address are printed, NetSuck(true) is
						// called, and the coroutine ends with isValid false.
						print (w.error + "\n" + address);
						PlayerData.singleTon.NetSuck(true);
						returnHash.isValid = false;
						yield break;
					}
				} else {
					// Any exception while parsing or applying the reply lands in the catch below,
					// which marks the hash invalid and stores the exception text. State already
					// written before the throw stays written.
					try{
						if(debug){
							Debug.Log(w.text);
						}
						// rawData is set before parsing, so the catch can still log the text when
						// JSON parsing throws.
						returnHash.rawData = w.text;
						returnHash.hash = JSON.ParseJSON(w.text);
						// A reply with a v key ends the call after VersionSuck; it leaves isValid
						// as it was and applies no other key.
						if(returnHash.hash.Contains("v")){
							PlayerData.singleTon.VersionSuck();
							break;
						} else {
							// A non-empty ERR string stops processing after ServerMsg, while an
							// empty or non-string ERR is ignored. MSG, by contrast, only triggers
							// ServerGentleMsg and lets the reply be applied.
							if(returnHash.hash.Contains("ERR")){
								string errStr = returnHash.hash["ERR"] as string;
								if(!string.IsNullOrEmpty(errStr)){
									PlayerData.singleTon.ServerMsg(errStr);
									break;
								}
							}
							if(returnHash.hash.Contains("MSG")){
								string msgStr = returnHash.hash["MSG"] as string;
								if(!string.IsNullOrEmpty(msgStr)){
									PlayerData.singleTon.ServerGentleMsg(msgStr);
								}
							}
							if(returnHash.hash.Contains("rc")){
								// Spaces are stripped before comparing, so " 0" counts as success;
								// rc "0" is removed from the hash and the reply is applied. Any
								// other rc value fails the request and breaks out before the state
								// below is updated.
								string rcInfo = returnHash.hash["rc"].ToString().Replace(" ", string.Empty);
								if(rcInfo == "0"){
									returnHash.hash.Remove("rc");
								} else {
									if(rcInfo == "FriendNumLimited"){
										PopupManager.SetCallBack(null, string.Empty);
										PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_FriendLimit"), "OK");
										returnHash.isValid = false;
										break;
									} else {
										if(rcInfo == "OtherFriendNumLimited"){
											PopupManager.SetCallBack(null, string.Empty);
											PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_OtherFriendLimit"), "OK");
											returnHash.isValid = false;
											break;
										} else {
											if(rcInfo == "PltCodeError"){
												PopupManager.SetCallBack(null, string.Empty);
												PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_GiftCodeError"), "OK");
												returnHash.isValid = false;
												break;
											} else {
												if(rcInfo == "BossEscaped"){
													PopupManager.SetCallBack(null, string.Empty);
													PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_BossEscaped"), "OK");
													returnHash.isValid = false;
													break;
												} else {
													if(rcInfo == "BossDead"){
														PopupManager.SetCallBack(null, string.Empty);
														PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_BossDead"), "OK");
														returnHash.isValid = false;
														break;
													} else {
														if(rcInfo == "InvCodeError"){
															PopupManager.SetCallBack(null, string.Empty);
															PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_InviterInvalid"), "OK");
															returnHash.isValid = false;
															break;
														} else {
															if(rcInfo == "Truce"){
																PopupManager.SetCallBack(null, string.Empty);
																PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Pvp_Locked"), "OK");
																returnHash.isValid = false;
																break;
															} else {
																if(rcInfo == "MoneyNotEnough"){
																	// The resource shortfall codes MoneyNotEnough,
																	// GemNotEnough, SpNotEnough, BpNotEnough and
																	// BadgeNotEnough show no popup. Each passes
																	// -99999999, or its float form, to the matching
																	// PlayerData method and fails the request.
																	PlayerData.singleTon.AddOrConsumeMoney(-99999999);
																	returnHash.isValid = false;
																	break;
																} else {
																	if(rcInfo == "GemNotEnough"){
																		PlayerData.singleTon.AddOrConsumeGem(-99999999);
																		returnHash.isValid = false;
																		break;
																	} else {
																		if(rcInfo == "SpNotEnough"){
																			PlayerData.singleTon.AddOrConsumeEnergy(-99999999.0f);
																			returnHash.isValid = false;
																			break;
																		} else {
																			if(rcInfo == "BpNotEnough"){
																				PlayerData.singleTon.AddOrConsumeBattleEnergy(-99999999.0f);
																				returnHash.isValid = false;
																				break;
																			} else {
																				if(rcInfo == "BadgeNotEnough"){
																					PlayerData.singleTon.AddOrConsumeBadge(-99999999);
																					returnHash.isValid = false;
																					break;
																				} else {
																					if(rcInfo == "ApplyOverage"){
																						PopupManager.SetCallBack(null, string.Empty);
																						PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_ApplyTooMuch"), "OK");
																						returnHash.isValid = false;
																						break;
																					} else {
																						if(rcInfo == "CanntImpeach"){
																							PopupManager.SetCallBack(null, string.Empty);
																							PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_CanntImpeach"), "OK");
																							returnHash.isValid = false;
																							break;
																						} else {
																							if(rcInfo == "NameConflict"){
																								PopupManager.SetCallBack(null, string.Empty);
																								PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("_NameConflict"), "OK");
																								returnHash.isValid = false;
																								break;
																							} else {
																								// If the RC_ lookup returns an empty string, no
																								// popup appears, but the request still fails.
																								if(gentelRC.Contains(rcInfo)){
																									string rcStr = LocLang.GetLocString("RC_" + rcInfo);
																									if(!string.IsNullOrEmpty(rcStr)){
																										PopupManager.SetCallBack(null, string.Empty);
																										PopupManager.CallPopupOneButton(string.Empty, rcStr, "OK");
																									}
																									returnHash.isValid = false;
																									break;
																								} else {
																									// Unlisted codes are the only rc failures that call
																									// DataSuck. The log shows the raw rc value, spaces
																									// included.
																									PlayerData.singleTon.DataSuck(true);
																									returnHash.isValid = false;
																									Debug.Log("Server report error: " + returnHash.hash["rc"].ToString());
																									break;
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
							// From here on the reply is accepted, and isValid stays true unless a
							// later step throws. Each key below is optional and is applied in this
							// order.
							returnHash.isValid = true;
							if(returnHash.hash.Contains("money")){
								object money = returnHash.hash["money"];
								if(!(money is string)){
									money = (string) money;
								}
								// int.TryParse writes straight into the PlayerData field and sets
								// it to 0 when the text does not parse; for example, money "12a"
								// leaves playerMoney at 0 rather than its old value.
								int.TryParse((string) money, out PlayerData.singleTon.playerMoney);
							}
							if(returnHash.hash.Contains("gem")){
								object gem = returnHash.hash["gem"];
								if(!(gem is string)){
									gem = (string) gem;
								}
								int.TryParse((string) gem, out PlayerData.singleTon.playerGem);
							}
							if(returnHash.hash.Contains("gem_dec")){
								object gemDec = returnHash.hash["gem_dec"];
								if(!(gemDec is string)){
									gemDec = (string) gemDec;
								}
								// gem_dec uses int.Parse, so unparsable text throws and the catch
								// marks the whole reply invalid, even though money and gem were
								// already applied.
								ConsumeActivityManager.UpDateConsumeGem(int.Parse((string) gemDec));
							}
							if(returnHash.hash.Contains("badge")){
								object badge = returnHash.hash["badge"];
								if(!(badge is string)){
									badge = (string) badge;
								}
								int.TryParse((string) badge, out PlayerData.singleTon.playerBadge);
							}
							if(returnHash.hash.Contains("sp")){
								object sp = returnHash.hash["sp"];
								if(!(sp is string)){
									sp = (string) sp;
								}
								double.TryParse((string) sp, out PlayerData.singleTon.playerEnergy);
							}
							if(returnHash.hash.Contains("maxsp")){
								object maxSp = returnHash.hash["maxsp"];
								if(!(maxSp is string)){
									maxSp = (string) maxSp;
								}
								// A maxsp key always triggers FuelCapChanged, even when parsing
								// set the cap to 0.
								float.TryParse((string) maxSp, out PlayerData.singleTon.playerEnergyMax);
								StaticUIManager.singleTon.FuelCapChanged();
							}
							if(returnHash.hash.Contains("bp")){
								object bp = returnHash.hash["bp"];
								if(!(bp is string)){
									bp = (string) bp;
								}
								double.TryParse((string) bp, out PlayerData.singleTon.playerBattleEnergy);
							}
							if(returnHash.hash.Contains("maxbp")){
								object maxBp = returnHash.hash["maxbp"];
								if(!(maxBp is string)){
									maxBp = (string) maxBp;
								}
								float.TryParse((string) maxBp, out PlayerData.singleTon.playerBattleEnergyMax);
							}
							if(returnHash.hash.Contains("pow")){
								// pow is read with as string, so a non-string value passes null,
								// and TryParse then sets playerBR to 0.
								int.TryParse(returnHash.hash["pow"] as string, out PlayerData.singleTon.playerBR);
							}
							// teqps entries are merged into parts, overwriting keys with the same
							// name, or become parts outright when parts is absent. teqps is then
							// removed, so only parts is imported into equipment.
							if(returnHash.hash.Contains("teqps")){
								if(returnHash.hash.Contains("parts")){
									System.Collections.IEnumerator teqpsEntries = (returnHash.hash["teqps"] as Hashtable).GetEnumerator();
									while (teqpsEntries.MoveNext())
									{
										DictionaryEntry hashEntry = (DictionaryEntry) teqpsEntries.Current;
										(returnHash.hash["parts"] as Hashtable)[hashEntry.Key as string] = hashEntry.Value as Hashtable;
									}
								} else {
									returnHash.hash["parts"] = returnHash.hash["teqps"] as Hashtable;
								}
								returnHash.hash.Remove("teqps");
							}
							if(returnHash.hash.Contains("parts")){
								var newEqArray = RandomEquipManager.ImportEquips(returnHash.hash["parts"] as Hashtable);
								PlayerData.singleTon.AddEquipList(newEqArray);
							}
							if(returnHash.hash.Contains("new_msg") && (returnHash.hash["new_msg"] as string).Contains("true")){
								WarningManager.AddWarning("new_msg", string.Empty, 0, 0, string.Empty);
							}
							var oldLevel = default(float);
							var newLevel = default(float);
							var foo1 = default(float);
							var foo2 = default(float);
							// Levels are compared as level plus progress fraction, taken before
							// and after exp, upexp and level are applied. For example, level 5
							// with 30 of 120 exp gives 5.25; a reply with exp 90 gives 5.75, which
							// is higher, so updataLevelValue runs. A non-positive playerExpToNext
							// counts as level plus 0.999, which avoids dividing by zero.
							if(PlayerData.singleTon.playerExpToNext <= 0){
								oldLevel = PlayerData.singleTon.playerLevel + 0.999f;
							} else {
								oldLevel = PlayerData.singleTon.playerLevel;
								foo1 = PlayerData.singleTon.playerExp;
								foo2 = PlayerData.singleTon.playerExpToNext;
								oldLevel = oldLevel + foo1 / foo2;
							}
							if(returnHash.hash.Contains("exp")){
								object exp = returnHash.hash["exp"];
								if(!(exp is string)){
									exp = (string) exp;
								}
								int.TryParse((string) exp, out PlayerData.singleTon.playerExp);
							}
							if(returnHash.hash.Contains("upexp")){
								object upExp = returnHash.hash["upexp"];
								if(!(upExp is string)){
									upExp = (string) upExp;
								}
								int.TryParse((string) upExp, out PlayerData.singleTon.playerExpToNext);
							}
							if(returnHash.hash.Contains("level")){
								object level = returnHash.hash["level"];
								if(!(level is string)){
									level = (string) level;
								}
								int.TryParse((string) level, out PlayerData.singleTon.playerLevel);
								PlayerData.singleTon.playerLevelString = string.Empty + PlayerData.singleTon.playerLevel;
							}
							if(PlayerData.singleTon.playerExpToNext <= 0){
								newLevel = PlayerData.singleTon.playerLevel + 0.999f;
							} else {
								newLevel = PlayerData.singleTon.playerLevel;
								foo1 = PlayerData.singleTon.playerExp;
								foo2 = PlayerData.singleTon.playerExpToNext;
								newLevel = newLevel + foo1 / foo2;
							}
							if(!(newLevel <= oldLevel)){
								ChongJiJiangLiMessage.singleTon.updataLevelValue();
							}
							if(returnHash.hash.Contains("lv_up")){
								object lvUp = returnHash.hash["lv_up"];
								if(!(lvUp is string)){
									lvUp = (string) lvUp;
								}
								// lv_up uses int.Parse, and any positive count cools down all
								// supports.
								if(int.Parse((string) lvUp) > 0){
									SupportManager.singleTon.CoolDownAllSupports();
								}
							}
							if(returnHash.hash.Contains("exp_add")){
								object expAdd = returnHash.hash["exp_add"];
								if(!(expAdd is string)){
									expAdd = (string) expAdd;
								}
								int.TryParse((string) expAdd, out PlayerData.singleTon.playerXpChange);
							}
							if(returnHash.hash.Contains("pvp_level")){
								object pvpLevel = returnHash.hash["pvp_level"];
								if(!(pvpLevel is string)){
									pvpLevel = (string) pvpLevel;
								}
								int.TryParse((string) pvpLevel, out PlayerData.singleTon.playerPvpLevel);
								PlayerData.singleTon.playerPvpLevelString = string.Empty + PlayerData.singleTon.playerPvpLevel;
							}
							if(returnHash.hash.Contains("pvp_exp")){
								object pvpExp = returnHash.hash["pvp_exp"];
								if(!(pvpExp is string)){
									pvpExp = (string) pvpExp;
								}
								int.TryParse((string) pvpExp, out PlayerData.singleTon.playerPvpExp);
							}
							if(returnHash.hash.Contains("pvp_cd")){
								object pvpCd = returnHash.hash["pvp_cd"];
								if(!(pvpCd is string)){
									pvpCd = (string) pvpCd;
								}
								float.TryParse((string) pvpCd, out Timer.singleTon.pvpCd);
								// A positive pvp cooldown gets 3 added, so 10 becomes 13; zero or
								// negative values are stored as parsed.
								if(!(Timer.singleTon.pvpCd <= 0)){
									Timer.singleTon.pvpCd = Timer.singleTon.pvpCd + 3;
								}
							}
							if(returnHash.hash.Contains("free_war")){
								object freeWar = returnHash.hash["free_war"];
								if(!(freeWar is string)){
									freeWar = (string) freeWar;
								}
								double.TryParse((string) freeWar, out Timer.freewar);
							}
							if(returnHash.hash.Contains("task")){
								WarningManager.AddWarning("MissionManager", string.Empty, 0, 0, "MissionManager");
							}
							if(returnHash.hash.Contains("rank")){
								// rank is read only when the JSON value is a string; any other
								// type leaves playerPvpLader unchanged. elo follows the same rule
								// for playerPvpScore.
								if(returnHash.hash["rank"].GetType() == typeof(string)){
									object rank = returnHash.hash["rank"];
									if(!(rank is string)){
										rank = (string) rank;
									}
									int.TryParse((string) rank, out PlayerData.singleTon.playerPvpLader);
								}
							}
							if(returnHash.hash.Contains("elo")){
								if(returnHash.hash["elo"].GetType() == typeof(string)){
									object elo = returnHash.hash["elo"];
									if(!(elo is string)){
										elo = (string) elo;
									}
									int.TryParse((string) elo, out PlayerData.singleTon.playerPvpScore);
								}
							}
							if(returnHash.hash.Contains("has_frd_apply") && (returnHash.hash["has_frd_apply"] as string).Contains("true")){
								WarningManager.AddWarning("friend", string.Empty, 0, 0, string.Empty);
							}
							if(returnHash.hash.Contains("sp_cost")){
								// sp_cost is read as an array: element 0 goes to halfFuelPrice and
								// element 1 to fuelPrice.
								int.TryParse((returnHash.hash["sp_cost"] as UnityScript.Lang.Array)[0] as string, out PlayerData.halfFuelPrice);
								int.TryParse((returnHash.hash["sp_cost"] as UnityScript.Lang.Array)[1] as string, out PlayerData.fuelPrice);
							}
							if(returnHash.hash.Contains("gift")  &&  (returnHash.hash["gift"] as string).Contains("true")){
								GiftManager.haveGift = true;
							}
							if(returnHash.hash.Contains("rechg")){
								PopupManager.SetCallBack(null, string.Empty);
								// Any rechg key, whatever its value, shows the thank-you popup and
								// clears needCheckPurchase.
								PopupManager.CallPopupOneButton(LocLang.GetLocString(string.Empty), LocLang.GetLocString("Iap_ThankYouInfo"), "OK");
								PlayerData.needCheckPurchase = false;
							}
							if(returnHash.hash.Contains("newboss")){
								PveEventManager.haveNewBoss = true;
							}
							// This is the same merge as teqps into parts: tchips overwrites
							// matching keys in chips and is removed, and chips then sets the shard
							// counts.
							if(returnHash.hash.Contains("tchips")){
								if(returnHash.hash.Contains("chips")){
									IEnumerator tchipsEntries = (returnHash.hash["tchips"] as Hashtable).GetEnumerator();
									while (tchipsEntries.MoveNext())
									{
										DictionaryEntry hashEntry = (DictionaryEntry) tchipsEntries.Current;
										(returnHash.hash["chips"] as Hashtable)[hashEntry.Key as string] = hashEntry.Value as string;
									}
								} else {
									returnHash.hash["chips"] = returnHash.hash["tchips"] as Hashtable;
								}
								returnHash.hash.Remove("tchips");
							}
							if(returnHash.hash.Contains("chips")){
								PlayerData.singleTon.SetShardsCount(returnHash.hash["chips"] as Hashtable);
							}
							if(returnHash.hash.Contains("props")){
								ItemManager.singleTon.SetItemsCount(returnHash.hash["props"] as Hashtable, false);
							}
							if(returnHash.hash.Contains("buff")){
								// buff is applied only when it parsed as a Hashtable; otherwise
								// the current buffs stay as they are.
								if(returnHash.hash["buff"].GetType() == typeof(Hashtable)){
									Timer.singleTon.SetBuffs(returnHash.hash["buff"] as Hashtable, false);
								}
							}
							if(returnHash.hash.Contains("leading")){
								// From here on, values go through int.Parse or double.Parse, so
								// text that does not parse throws into the catch instead of
								// becoming 0.
								PlayerData.singleTon.playerIpFromNet = int.Parse(returnHash.hash["leading"] as string);
							}
							if(returnHash.hash.Contains("vip")){
								PlayerData.singleTon.playerVipLevel = int.Parse(returnHash.hash["vip"] as string);
							}
							if(returnHash.hash.Contains("vipexp")){
								PlayerData.singleTon.playerVipExp = int.Parse(returnHash.hash["vipexp"] as string);
							}
							// Union data is reset only when gid differs from the stored id. A
							// non-empty new id then calls JoinUnion, while an empty one is just
							// stored.
							if(returnHash.hash.Contains("gid")  &&  PlayerUnionData.singleTon.playerUnionId != returnHash.hash["gid"] as string){
								PlayerUnionData.singleTon.ResetUnionData();
								PlayerUnionData.singleTon.playerUnionId = returnHash.hash["gid"] as string;
								if(!string.IsNullOrEmpty(PlayerUnionData.singleTon.playerUnionId)){
									ChatManager.JoinUnion();
								}
							}
							if(returnHash.hash.Contains("dkp")){
								PlayerUnionData.singleTon.playerUnionDkp = int.Parse(returnHash.hash["dkp"] as string);
							}
							if(returnHash.hash.Contains("maxdkp")){
								PlayerUnionData.singleTon.playerUnionTotalDkp = int.Parse(returnHash.hash["maxdkp"] as string);
							}
							if(returnHash.hash.Contains("office")){
								PlayerUnionData.singleTon.playerUnionOffice = returnHash.hash["office"] as string;
							}
							if(returnHash.hash.Contains("alms")){
								PlayerUnionData.singleTon.playerUnionAlmsCD = double.Parse(returnHash.hash["alms"] as string);
							}
							if(returnHash.hash.Contains("supply")){
								PlayerUnionData.singleTon.playerUnionSupplyCD = double.Parse(returnHash.hash["supply"] as string);
							}
							if(returnHash.hash.Contains("joincd")){
								PlayerUnionData.singleTon.playerUnionJoinCD = double.Parse(returnHash.hash["joincd"] as string);
							}
							// Runs last, with the full reply and both level values. By then teqps
							// and tchips have been folded into parts and chips, and an rc of "0"
							// has been removed.
							AwardDisplayer.singleTon.GenerateItemList(returnHash.hash, oldLevel, newLevel);
						}
					} catch (System.Exception ex) { 
						returnHash.isValid = false;
						returnHash.error = ex.ToString();
						Debug.Log("Parse error: " + ex + " " + returnHash.rawData);
					}
					// Any reply that arrived ends the loop here, whether it was applied or raised
					// an exception; only network errors loop back.
					break;
				}
			}
		}

		public virtual void Main (){
		}
}
