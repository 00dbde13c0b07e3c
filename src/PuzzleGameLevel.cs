/*
 * Holds the runtime state of one puzzle level. It loads its LevelData, plus the later parts of a
 * series when LevelSubId is 0, and builds the target and move counters. It also generates the node
 * that drops into each block: GenerateNode first tries a collection node, then otherwise makes a
 * weighted pick from the block's drop set. That pick excludes drops that match given neighbours or
 * whose spawner cap is reached, and it is recorded through TryToIncreaseSpawnerCount. Callers
 * advance progress through AddCounter, AddLimitCounter and AddScore; TryWin, ReachLimit and
 * GetStarsNum read it back. UpdateData moves to the next part of a series and rebuilds the
 * per-part drop and spawner state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PuzzleGameLevel
{
		/// <summary>
		/// Count is the goal; progress is kept separately in TargetCounter at the same index.
		/// </summary>
		public class Target
		{
				public int Count;
				public GameMain.TargetType Type = GameMain.TargetType.None;

				public Target (GameMain.TargetType t, int c)
				{
						Type = t;
						Count = c;
				}
		}

		/// <summary>
		/// Parallel to Targets: the constructor adds one zero per target, so index i in each list
		/// refers to Targets[i].
		/// </summary>
		protected List<int> TargetCounter = new List<int> ();
		protected List<int> GeneratedTargetCounter = new List<int> ();
		protected Target mDefaultTarget = new Target (GameMain.TargetType.Blue, 9999);
		public List<Target> Targets = new List<Target> ();

		public class EnumAndCount<T>
		{
				public T Type;
				public int Count;

				public EnumAndCount (T t, int c)
				{
						Type = t;
						Count = c;
				}
		}


		/// <summary>
		/// Indexed by (int)LimitType and holds the amount of each limit already used; with two
		/// slots, only type values 0 and 1 can be indexed.
		/// </summary>
		public int[] LimitCounter = new int[2];
		public int PlayerRoundCounter = -1;
		protected List<GamePuzzleNodeSpice> mCollectionsInLevel = new List<GamePuzzleNodeSpice> ();

		protected EnumAndCount<GameMain.LimitType> mDefaultLimit = new EnumAndCount<GameMain.LimitType> (GameMain.LimitType.Move, 99);
		public List<EnumAndCount<GameMain.LimitType>> Limits = new List<EnumAndCount<GameMain.LimitType>> ();


		private int gameScore = 0;
		private int endScore = 0;
		/// <summary>
		/// Value of LimitCounter[0] when the last collection node was made; GenerateCollectionNode
		/// measures CollectDuration from it.
		/// </summary>
		private int mCollectDurationCounter = 0;
		private LevelData mData;

		public int TotalMove = 0;

		/// <summary>
		/// Counts refused collection requests while no collection is on the board; reset to 0 when
		/// one is generated.
		/// </summary>
		private int mPandaCounter = 0;
		/// <summary>
		/// Maps drop set id to the integer weight of each drop, in the same order as DropSet.Drops,
		/// so index i matches Drops[i].
		/// </summary>
		private Dictionary<int,List<int>> mDropProbs = new Dictionary<int,List<int>> ();

		protected bool mTrueForWin = false;
		/// <summary>
		/// Parallel to mData.Spawners. currentSpawners accumulates Type 1 changes, including
		/// negative ones; totalSpawners only grows, for Type 2. GenerateDropProp compares both with
		/// each spawner's Max.
		/// </summary>
		private List<int> currentSpawners = new List<int> ();
		private List<int> totalSpawners = new List<int> ();

		/// <summary>
		/// Both stay -1 for a single level; for a series, currentSubId is the index of mData in
		/// levelDataSeries.
		/// </summary>
		public int currentSubId = -1;
		public int levelLength = 1;
		private List<LevelData> levelDataSeries = new List<LevelData> ();


		public int Id;

		public PuzzleGameLevel (int levelDataId)
		{
				Id = levelDataId;
				levelDataSeries.Clear ();
				mData = GameLevelManager.Instance.LoadLevel (Id);
				levelDataSeries.Add (mData);
				currentSubId = -1;
				levelLength = -1;
				// Sub id 0 starts a series. Its first TempSkin entry gives the length when it is
				// at least 2, otherwise the length is 3. Parts 1 to length-1 are loaded up front;
				// for example, TempSkin[0] = 4 loads sub ids 1, 2 and 3.
				if (mData.LevelSubId == 0) {
						currentSubId = 0;
						if (mData.TempSkin.Count > 0 && mData.TempSkin [0] >= 2) {
								levelLength = mData.TempSkin [0];
						} else {
								levelLength = 3;
						}
						for (int i = 1; i < levelLength; i++) {
								levelDataSeries.Add (GameLevelManager.Instance.LoadLevel (Id, i));

						}
				}

				// Targets come from the last loaded part, so a series is judged by its final
				// part's goals.
				foreach (LevelData.LevelTarget target in levelDataSeries[levelDataSeries.Count - 1].Targets) {
						Targets.Add (new Target (target.Type, target.Count));
				}


				// A series gets the first part's Move times the part count (20 moves over 3 parts
				// give 60). A single level uses the possibly adjusted count from
				// GetLevelMovesWithModification.
				if (levelLength >= 2) {
						TotalMove = 0;
						for (int i = 0; i < levelLength; i++) {
								TotalMove += levelDataSeries [0].Move;
						}
				} else {
						TotalMove  = GetLevelMovesWithModification ();
				}

		

				// Moves is the only limit the constructor adds, so ReachLimit and GetLeftLimitRate
				// find only this entry unless callers add more.
				EnumAndCount<GameMain.LimitType> limit = new EnumAndCount<GameMain.LimitType> (GameMain.LimitType.Move, TotalMove);

				Limits.Add (limit);
		
				foreach (Target target in Targets) {
						TargetCounter.Add (0);
						GeneratedTargetCounter.Add (0);
				}
		

				// Weights are truncated to int, so a weight of 0.5 becomes 0.
				// RandomFromListWithPreset treats zero and negative weights as sequenced slots,
				// not as random weights.
				foreach (LevelData.DropSet dropSet in mData.DropSets) {
						List<int> Probs = new List<int> ();
						foreach (var drop in dropSet.Drops) {
								Probs.Add ((int)drop.ForceWeight);
						}
						mDropProbs.Add (dropSet.Id, Probs);
				}
				currentSpawners.Clear ();
				totalSpawners.Clear ();

				for (int i = 0; i < mData.Spawners.Count; i++) {
						currentSpawners.Add (0);
						totalSpawners.Add (0);
				}
		}

		public int GameScore {
				get {
						return gameScore;
				}
		}

		public LevelData LData {
				get {
						return mData;
				}
		}

		/// <summary>
		/// Advances to the next part and rebuilds drop weights and spawner counters; target and
		/// limit counters carry over. It needs currentSubId + 1 &lt; levelDataSeries.Count, or the
		/// index is out of range.
		/// </summary>
		public void UpdateData ()
		{
				currentSubId++;
				mData = levelDataSeries [currentSubId];
				mDropProbs.Clear ();
				foreach (LevelData.DropSet dropSet in mData.DropSets) {
						List<int> Probs = new List<int> ();
						foreach (var drop in dropSet.Drops) {
								Probs.Add ((int)drop.ForceWeight);
						}
						mDropProbs.Add (dropSet.Id, Probs);
				}
				currentSpawners.Clear ();
				totalSpawners.Clear ();

				for (int i = 0; i < mData.Spawners.Count; i++) {
						currentSpawners.Add (0);
						totalSpawners.Add (0);
				}
		}

		/// <summary>
		/// Adds count to the first matching Type 1 spawner, whatever the count's sign. For positive
		/// counts only, it also adds to the first matching Type 2 spawner, so Type 2 keeps a
		/// running total.
		/// </summary>
		public void TryToIncreaseSpawnerCount (int count, PuzzleNodeInstance.NodeInitProp prop)
		{
				int index1 = mData.Spawners.FindIndex ((LevelData.SpawnerProp s) => {
						return CheckSpawner (s, prop) && s.Type == 1;
				});
				int index2 = mData.Spawners.FindIndex ((LevelData.SpawnerProp s) => {
						return CheckSpawner (s, prop) && s.Type == 2;
				});
				if (index1 >= 0) {
						LevelData.SpawnerProp spawner = mData.Spawners [index1];
						currentSpawners [index1] = currentSpawners [index1] + count;
						PelviRio.GameDebug.Log ((prop.Type.ToString () + "Type 1 change is " + count.ToString ()));
				}
				if (index2 >= 0 && count > 0) {
						LevelData.SpawnerProp spawner = mData.Spawners [index2];
						totalSpawners [index2] = totalSpawners [index2] + count;
						PelviRio.GameDebug.Log ((prop.Type.ToString () + "Type 2 change is " + count.ToString ()));
				}
		}

		/// <summary>
		/// A PopToCombo spawner matches a Normal combo node, and a Normal combo spawner matches a
		/// PopToCombo node. Otherwise the types must agree. A Normal non-combo spawner needs an
		/// equal Value, and a Normal combo spawner needs a combo node. PopByNeighbour splits on
		/// whether Value is None, and any other same-type pair matches.
		/// </summary>
		bool CheckSpawner (LevelData.SpawnerProp s, PuzzleNodeInstance.NodeInitProp prop)
		{
				if (s.Prop.Prop.Type == PuzzleNodeInstance.NodeType.PopToCombo && prop.Type == PuzzleNodeInstance.NodeType.Normal && prop.Combo) {
						return true;
				} else if (s.Prop.Prop.Type == PuzzleNodeInstance.NodeType.Normal && prop.Type == PuzzleNodeInstance.NodeType.PopToCombo && s.Prop.Prop.Combo) {
						return true;
				} else if (s.Prop.Prop.Type != prop.Type) {
						return false;
				} else if (s.Prop.Prop.Type == PuzzleNodeInstance.NodeType.Normal && !s.Prop.Prop.Combo) {
						return s.Prop.Prop.Value == prop.Value;
				} else if (s.Prop.Prop.Type == PuzzleNodeInstance.NodeType.Normal && s.Prop.Prop.Combo) {
						return prop.Combo;
				} else if (s.Prop.Prop.Type == PuzzleNodeInstance.NodeType.PopByNeighbour) {
						if (s.Prop.Prop.Value == PuzzleNodeInstance.NodeValue.None) {
								return prop.Value == PuzzleNodeInstance.NodeValue.None;
						} else {
								return prop.Value != PuzzleNodeInstance.NodeValue.None;
						}
				}
				return true;
		}

		/// <summary>
		/// Returns 99 when forced. It returns the plain Move for level 1, for special levels, when
		/// MainTimeB equals MainTime, or unless AB test id is 2 with modification 1. Otherwise it
		/// turns the player's earlier play count into a ratio and maps it to a MoveList entry.
		/// </summary>
		private int GetLevelMovesWithModification ()
		{
				if (GameMain.Instance.Force99Move)
						return 99;
				if (Id == 1 || GameLevelManager.Instance.SpecialLevel > 0 || mData.MainTimeB == mData.MainTime)
						return mData.Move;
				if (UserStatusManager.Instance.GetABTestId () != 2 || UserStatusManager.Instance.GetLevelModification () != 1)
						return mData.Move;
				int IDEALCOUNT = mData.MainTimeB;
				int REALCOUNT = (int)UserStatusManager.Instance.GetTotalPlayCountBefore ();

				PelviRio.GameDebug.Log ("Ideal count is " + IDEALCOUNT + " real count is " + REALCOUNT);
				// With no recorded plays but some cleared levels, the ideal count is assumed and
				// stored, so later calls read the same value.
				if (REALCOUNT == 0 && UserStatusManager.Instance.GetClearedLevel () > 0) {

						REALCOUNT = IDEALCOUNT;
						UserStatusManager.Instance.SetTotalPlayCountBefore (IDEALCOUNT);

				}



				// IDEALROUND is only logged. For example, MainTime 10 with 6 plays gives REALROUND
				// 4 and ratio 0.25. A negative REALROUND gives a negative ratio, which is clamped
				// to 1.
				int IDEALROUND = mData.MainTime - IDEALCOUNT;
				int REALROUND = mData.MainTime - REALCOUNT;
				PelviRio.GameDebug.Log ("Ideal round is " + IDEALROUND + " real round is " + REALROUND);
				if (REALROUND == 0)
						return mData.Move;

				float ratio = 1.0f / REALROUND;
				if (ratio <= 0.0f)
						ratio = 1;
				return ChangeFromRatioToSteps (ratio);
		}

		/// <summary>
		/// Returns the MoveList entry whose REF ratio is nearest to ratio, or Move if none
		/// qualifies. MoveList is indexed by REF position, so it needs at least as many entries as
		/// REF whenever it is non-empty.
		/// </summary>
		private int ChangeFromRatioToSteps (float ratio)
		{
				if (mData.MoveList.Count <= 0)
						return mData.Move;

				PelviRio.GameDebug.Log ("The ratio is " + ratio.ToString ());
				string Info = "Move List is";
				for (int i = 0; i < mData.MoveList.Count; i++) {
						Info = Info + " " + mData.MoveList [i].ToString ();
				}
				PelviRio.GameDebug.Log (Info);

				float [] REF = new float[] {
						0.05f,
						0.1f,
						0.15f,
						0.2f,
						0.25f,
						0.3f,
						0.35f,
						0.4f,
						0.45f,
						0.5f,
						0.6f,
						0.7f,
						0.8f,

				};

				int MinIndex = -1;
				float MinM = -1;
				// The scan runs from the top index down and replaces only on a strictly smaller
				// distance, so on a tie the higher index wins. Ratio 0.25 picks index 4; ratio 1
				// picks the last entry (0.8). Negative MoveList entries are skipped, and if all
				// are skipped the plain Move is used.
				for (int i = REF.Length - 1; i >= 0; i--) {
						if (mData.MoveList [i] < 0)//skip invalid move
								continue;
						if (MinIndex == -1) {
								MinIndex = i;
								MinM = Mathf.Abs (ratio - REF [i]);
						} else {
								float Min = Mathf.Abs (ratio - REF [i]);
								if (Min < MinM) {
										MinIndex = i;
										MinM = Min;
								}
						}
				}
				PelviRio.GameDebug.Log ("The min index is " + MinIndex.ToString ());

				if (MinIndex == -1)
						return mData.Move;
				else
						return mData.MoveList [MinIndex];
		}

		/// <summary>
		/// Removes None-valued drops from drop set 1's own list, then picks one of the remaining
		/// drops uniformly, ignoring weights.
		/// </summary>
		public PuzzleNodeInstance.NodeValue GenerateRandValue (PuzzleBlockInstance block)
		{
				int DropSetId = 1;
				LevelData.DropSet dropSet = mData.DropSets.Find ((LevelData.DropSet s) => {
						return s.Id == DropSetId;
				});
				dropSet.Drops.RemoveAll (d => d.Prop.Value == PuzzleNodeInstance.NodeValue.None);
				var prop = dropSet.Drops [Random.Range (0, dropSet.Drops.Count)].Prop;
				return prop.Value;
		}

		/// <summary>
		/// Tries in order: a collection node if the block allows collection drops and one is due; a
		/// random value in the last-bonus state; otherwise a weighted drop from the block's drop
		/// set. Returns null when that drop set id is not in the level.
		/// </summary>
		public PuzzleNodeInstance.NodeKey GenerateNode (PuzzleBlockInstance block, List<PuzzleBlockInstance> effectiveNeighbours = null)
		{
				PuzzleNodeInstance.NodeKey key = null;

				key = block.SceneBlock.CanDropCollect ? GenerateCollectionNode (block) : null;
				if (key != null)
						return key;

				if (GameMain.Instance.State == GameMain.GameState.InLastBouns) {
						key = new PuzzleNodeInstance.NodeKey ();
						key.Prop.Value = GenerateRandValue (block);
						if (key.Prop.Value == PuzzleNodeInstance.NodeValue.None)
								key.Prop.Value = (PuzzleNodeInstance.NodeValue)Random.Range (0, 6);
				} else {
						int DropSetId = block.SceneBlock.DropSetId;
						LevelData.DropSet dropSet = mData.DropSets.Find ((LevelData.DropSet s) => {
								return s.Id == DropSetId;
						});
						if (dropSet == null) {
								return null;
						}

			

						// The block caches the sum of the set's positive weights the first time
						// its cached value is negative, and passes it to later draws.
						if (block.nTotalDropSetProb < 0) {
								if (mDropProbs.ContainsKey (dropSet.Id)) {
										var Probs = mDropProbs [dropSet.Id];
										block.nTotalDropSetProb = GetTotalProb (Probs);
								} else {
										PelviRio.GameDebug.Log ("Some thing is wrong, drop id is " + dropSet.Id);	
								}
						}

						LevelData.DropProp prop;
						// Drops whose value equals any given neighbour's InitProp value are left
						// out, with their weights kept aligned by index. If that removes
						// everything, the full set and cached total are used.
						if (effectiveNeighbours != null && effectiveNeighbours.Count > 0) {
								List<LevelData.DropProp> drops = new List<LevelData.DropProp> ();
								List<int> dropProbs = new List<int> ();
								for (int i = 0; i < dropSet.Drops.Count; i++) {
										var drop = dropSet.Drops [i];
										var effectedNeighbour = effectiveNeighbours.Find (n => n.SceneBlock.InitProp.Value == drop.Prop.Value);
										if (null == effectedNeighbour) {	//iam not effecting my neighbours
												drops.Add (drop);
												dropProbs.Add (mDropProbs [dropSet.Id] [i]);
										}
								}
								if (drops.Count > 0) {
										prop = GenerateDropProp (drops, dropProbs, block, -1);
								} else {
										prop = GenerateDropProp (dropSet.Drops, mDropProbs [dropSet.Id], block, block.nTotalDropSetProb);
								}
						} else {
								prop = GenerateDropProp (dropSet.Drops, mDropProbs [dropSet.Id], block, block.nTotalDropSetProb);
						}

						// Each weighted pick is counted against its matching spawners before the
						// key is built.
						TryToIncreaseSpawnerCount (1, prop.Prop);
			

						key = new PuzzleNodeInstance.NodeKey ();
						key.Prop.Copy (prop.Prop);
				}

				return key;
		}

		/// <summary>
		/// Goal minus collected for that target; negative once the goal is overshot.
		/// </summary>
		public int GetTargetCounter (int index = 0)
		{
				return Targets [index].Count - TargetCounter [index];
		}

		public int GetTargetCounter (GameMain.TargetType type)
		{
				int index = GetTargetTypeIndex (type);
				if (index >= 0)
						return GetTargetCounter (index);
				return 0;
		}


		/// <summary>
		/// Remaining amount for a limit, or -1 if that type is not in Limits.
		/// </summary>
		public int GetLimitCounter (GameMain.LimitType type)
		{
				foreach (EnumAndCount<GameMain.LimitType> limit in Limits) {
						if (limit.Type == type) {
								return limit.Count - LimitCounter [(int)type];
						}
				}
				return -1;
		}

		/// <summary>
		/// Fraction of the limit still left; 15 of 60 moves used gives 0.75. Types not in Limits
		/// give 0.
		/// </summary>
		public float GetLeftLimitRate (GameMain.LimitType type)
		{
				foreach (EnumAndCount<GameMain.LimitType> limit in Limits) {
						if (limit.Type == type) {
								return 1.0f - ((float)LimitCounter [(int)type] / (float)limit.Count);
						}
				}
				return 0.0f;
		}

		public bool CheckIsTargetType (GameMain.TargetType type)
		{
				return GetTargetTypeIndex (type) >= 0;
		}

		/// <summary>
		/// Matching uses TargetTypeEquals rather than ==; returns the first matching index, or -1.
		/// </summary>
		private int GetTargetTypeIndex (GameMain.TargetType type)
		{
				for (int i = 0; i < Targets.Count; i++) {
						Target target = Targets [i];
						if (GameMain.Instance.TargetTypeEquals (target.Type, type)) {
								return i;
						}
				}
				return -1;
		}

		public bool PreWin = false;

		/// <summary>
		/// Sets PreWin to whether adding count to this target would meet every goal. With goals 10
		/// and 5 and counts 8 and 5, count 2 on the first gives true. Types that are not targets
		/// leave PreWin unchanged.
		/// </summary>
		public void TryWin (GameMain.TargetType type, int count)
		{
				int index = GetTargetTypeIndex (type);
				if (index >= 0) {
						PreWin = true;
						for (int i = 0; i < TargetCounter.Count; i++) {
								if (i == index) {
										PreWin = TargetCounter [i] + count >= Targets [i].Count;
								} else {
										PreWin = TargetCounter [i] >= Targets [i].Count;
								}
								if (!PreWin)
										break;
						}
				}
		}

		/// <summary>
		/// Types that are not targets count as already collected.
		/// </summary>
		public bool CollectAllNode (GameMain.TargetType type)
		{
				int index = GetTargetTypeIndex (type);
				if (index >= 0) {
						return TargetCounter [index] >= Targets [index].Count;
				}
				return true;
		}

		/// <summary>
		/// Needs a type that is a target; otherwise index -1 throws.
		/// </summary>
		public int GetCollectedNode (GameMain.TargetType type)
		{
				int index = GetTargetTypeIndex (type);

				return TargetCounter [index];
		}

		/// <summary>
		/// Types that are not targets return false and change nothing.
		/// </summary>
		public bool AddCounter (GameMain.TargetType type, int count)
		{
				int index = GetTargetTypeIndex (type);
				if (index >= 0) {
						TargetCounter [index] += count;
						return true;
				}
				return false;
		}

		/// <summary>
		/// A drop is excluded when its Type 1 spawner's current count or its Type 2 spawner's total
		/// has reached Max; isValid becomes true in that case. If every drop is excluded, the
		/// unfiltered list is used, so a node is still produced. The draw passes -1 so the weights
		/// are summed again for the list actually used.
		/// </summary>
		private LevelData.DropProp GenerateDropProp (List<LevelData.DropProp> contents, List<int> probs, PuzzleBlockInstance block, int totalDropSetProb)
		{
				List<LevelData.DropProp> contentsFilterByNeighbour = new List<LevelData.DropProp> ();
				List<int> probsFilterByNeighbour = new List<int> ();
				for (int i = 0; i < contents.Count; i++) {
						LevelData.DropProp drop = contents [i];


						int spawner1Index = mData.Spawners.FindIndex ((LevelData.SpawnerProp s) => {
								return CheckSpawner (s, drop.Prop) && s.Type == 1;
						});
						int spawner2Index = mData.Spawners.FindIndex ((LevelData.SpawnerProp s) => {
								return CheckSpawner (s, drop.Prop) && s.Type == 2;
						});
						bool isValid = false;
						if (spawner1Index >= 0) {
								int maxTotal1 = mData.Spawners [spawner1Index].Max;
								int currentTotal1 = this.currentSpawners [spawner1Index];
								if (currentTotal1 >= maxTotal1) {
										isValid = true;
								}
						}
						if (spawner2Index >= 0) {
								int maxTotal2 = mData.Spawners [spawner2Index].Max;
								int currentTotal2 = this.totalSpawners [spawner2Index];
								if (currentTotal2 >= maxTotal2) {
										isValid = true;
								}
						}




						if (!isValid) {
								contentsFilterByNeighbour.Add (contents [i]);
								probsFilterByNeighbour.Add (probs [i]);
						}




				}


				if (contentsFilterByNeighbour.Count == 0) {
						return RandomFromListWithPreset (contents, probs, block, -1);
				}
				return RandomFromListWithPreset (contentsFilterByNeighbour, probsFilterByNeighbour, block, -1);
		}

		/// <summary>
		/// Only spice-type targets track generated counts; other types return false.
		/// </summary>
		public bool AddGeneratedTargetCounter (GameMain.TargetType type, int count)
		{
				int index = GetTargetTypeIndex (type);
				if (index >= 0 && GameMain.Instance.IsSpiceType (type)) {
						GeneratedTargetCounter [index] += count;
						return true;
				}
				return false;
		}

		public int GetTargetIdx (GameMain.TargetType type)
		{
				return GetTargetTypeIndex (type);
		}

		/// <summary>
		/// At most one collection per turn, guarded by GameTurnInfo.CollectionGenerated. Each spice
		/// target still short in both collected and generated count is checked in order. The first
		/// that passes returns a DropCollect node, and each that fails records a refusal.
		/// </summary>
		public PuzzleNodeInstance.NodeKey GenerateCollectionNode (PuzzleBlockInstance block)
		{
				if (!block.SceneInstance.GameTurnInfo.CollectionGenerated) {
						for (int i = 0; i < Targets.Count; i++) {
								Target target = Targets [i];
								if (GameMain.Instance.IsSpiceType (target.Type)) {
										if (TargetCounter [i] < target.Count && GeneratedTargetCounter [i] < target.Count) {
												int movecount = GetLimitCounter (GameMain.LimitType.Move);
												// Either no collection is on the board and the
												// refusals exceed PandaTolerance or the move count
												// changed since the last refusal, or CollectDuration
												// moves have passed since the last collection. With
												// CollectDuration 5 and the last collection at 3
												// used moves, one is generated from 8 onward even
												// with collections on the board.
												if ((mCollectionsInLevel.Count == 0 && (mPandaCounter > GameMain.Instance.PandaTolerance || mPandaTurn != movecount)) ||
				                                                        (LimitCounter [0] - mCollectDurationCounter) >= mData.CollectDuration) {
														mPandaCounter = 0;
														block.SceneInstance.GameTurnInfo.CollectionGenerated = true;
														mCollectDurationCounter = LimitCounter [0];
														PuzzleNodeInstance.NodeKey retKey = new PuzzleNodeInstance.NodeKey ();
														retKey.Prop.Type = PuzzleNodeInstance.NodeType.DropCollect;
														// CollectionId follows the spice index 1 to 4; any
														// other spice type leaves it at its default.
														switch (target.Type) {
														case GameMain.TargetType.Spice:
																retKey.Prop.CollectionId = 1;
																break;
														case GameMain.TargetType.Spice2:
																retKey.Prop.CollectionId = 2;
																break;
														case GameMain.TargetType.Spice3:
																retKey.Prop.CollectionId = 3;
																break;
														case GameMain.TargetType.Spice4:
																retKey.Prop.CollectionId = 4;
																break;
														}
														return retKey;
												} else {
														if (mCollectionsInLevel.Count == 0) {
																mPandaCounter++;
														}
														// Remembering the move count means another request
														// in the same move is refused unless the refusal
														// count exceeds the tolerance.
														mPandaTurn = movecount;
												}
										}
								}
						}
				}
				return null;
		}

		public bool TrueForWin {
				get {
						return mTrueForWin;
				}
		}

		/// <summary>
		/// Ignored on SpecialLevel 1, where AddSunflower is the only source of score, and after
		/// StopAddScore.
		/// </summary>
		public void AddScore (int addScore)
		{
				if (GameLevelManager.Instance.SpecialLevel != 1 && bCanAddScore)
						gameScore += addScore;
		}

		bool bCanAddScore = true;
		public void StopAddScore ()
		{
				bCanAddScore = false;
		}

		public void AddSunflower (int count)
		{
				if (GameLevelManager.Instance.SpecialLevel == 1)
						gameScore += count;
		}

		/// <summary>
		/// Thresholds are checked from three stars down; a score below star1 gives 0.
		/// </summary>
		public int GetStarsNum ()
		{
				int count = 0;

				if (gameScore >= mData.MLevelData.star3)
						count = 3;
				else if (gameScore >= mData.MLevelData.star2)
						count = 2;
				else if (gameScore >= mData.MLevelData.star1)
						count = 1;

				return count;
		}

		private int mPandaTurn = -1;

		/// <summary>
		/// Raises an UpdatePuzzleStepEvent after every change, including a zero one.
		/// </summary>
		public void AddLimitCounter (GameMain.LimitType type, int value)
		{
				LimitCounter [(int)type] += value;
				PelviRio.CitrusEventManager.instance.Raise (new UpdatePuzzleStepEvent ());
		}

		/// <summary>
		/// While this list is empty, GenerateCollectionNode may add a collection before
		/// CollectDuration has passed.
		/// </summary>
		public void AddCollection (GamePuzzleNodeSpice node)
		{
				mCollectionsInLevel.Add (node);
		}
		public void RemoveCollection (GamePuzzleNodeSpice node)
		{
				mCollectionsInLevel.Remove (node);
		}

		/// <summary>
		/// True once the used amount of any limit reaches its count.
		/// </summary>
		public bool ReachLimit ()
		{
				foreach (EnumAndCount<GameMain.LimitType> limit in Limits) {
						if (LimitCounter [(int)limit.Type] >= limit.Count) {
								return true;
						}
				}
				return false;
		}

		public void EndGame (bool b)
		{
				// The result is stored before GameMain ends the game, so TrueForWin is already set
				// when the end logic runs.
				mTrueForWin = b;
				GameMain.Instance.EndGame ();
		}

		public void SetWinStatus (bool b)
		{
				mTrueForWin = b;
		}

		public class PuzzleDroppingSet
		{
				public PuzzleNodeInstance.NodeInitProp InitProp;
				public float Weight;

				public PuzzleDroppingSet ()
				{
				}

				/// <summary>
				/// Copies the init prop and float weight from a GameDroppingSet drop.
				/// </summary>
				public PuzzleDroppingSet (GameDroppingSet.DropProp prop)
				{
						InitProp = prop.Prop;
						Weight = prop.ForceWeight;
				}
		}

		/// <summary>
		/// Mismatched list lengths log an error and return default. When the slot at the block's
		/// pointer has a non-positive weight, it is returned in sequence; otherwise a weighted
		/// random draw is made over the positive weights.
		/// </summary>
		public static T RandomFromListWithPreset<T> (List<T> contents, List<int> probs, PuzzleBlockInstance block, int totalDropSetProb)
		{
				if (contents.Count != probs.Count) {
						PelviRio.GameDebug.LogError ("Not same count from contents and probs");
						return default(T);
				}


				int pointer = block.mNodeGenerationPointer;
				if (pointer >= contents.Count && contents.Count > 0) {
						pointer = pointer % contents.Count;
				}

				T content;
				int prob;



				// A weight of -n marks a run of slots repeated n times. The pointer steps through
				// a run of equal weights, and at the run's end it returns to the cycle start until
				// the circle count reaches n. It then moves to the next run with count 1. For
				// example, weights -2, -2, 5 with count 1 give 0, 1, 0, 1, then random draws. A
				// weight of 0, or reaching the list end, always loops back.
				if (probs [pointer] <= 0) {
						//Handling special case when the avaliable prob is 0
						//Gives out the corresponding node, and do the relative pointer operation
						content = contents [pointer];
						prob = probs [pointer];
						if (pointer + 1 >= contents.Count) {
								block.mNodeGenerationPointer = block.mNodeGenerationCycleStartPointer;
								block.mNodeGenerationCircleCount++;
						} else {
								if (probs [pointer + 1] != prob) {
										if (block.mNodeGenerationCircleCount < -prob || prob == 0) {
												//This should not happen, added for safety
												block.mNodeGenerationPointer = block.mNodeGenerationCycleStartPointer;
												block.mNodeGenerationCircleCount++;
										} else {
												block.mNodeGenerationPointer = pointer + 1;
												block.mNodeGenerationCycleStartPointer = pointer + 1;
												block.mNodeGenerationCircleCount = 1;
										}
								} else {
										block.mNodeGenerationPointer = pointer + 1;
								}
						}
						return content;
				}



				int totalProb = totalDropSetProb;
				if (-1 == totalProb) {
						totalProb = GetTotalProb (probs);
				}
				// Picks target in [0, total) and accumulates positive weights until target falls
				// under the running sum. With weights 3, 0, 2, a target of 0 to 2 gives index 0
				// and 3 to 4 gives index 2.
				int target = Random.Range (0, totalProb);
				int index;
				for (index = 0, totalProb = 0; index < probs.Count; index++) {
						if (probs [index] <= 0) {
								continue;
						}
						totalProb += probs [index];
						if (target < totalProb) {
								break;
						}
				}
				return contents [index];
		}

		/// <summary>
		/// Sums only positive weights, matching the draw loop, which skips non-positive ones.
		/// </summary>
		private static int GetTotalProb (List<int> probs)
		{
				int totalProb = 0;
				for (int i = 0; i < probs.Count; ++i) {
						if (probs [i] > 0) {
								totalProb += probs [i];
						}
				}

				return totalProb;
		}
}
