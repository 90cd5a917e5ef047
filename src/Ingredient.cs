/*
 * Turns a click on an image-box item into new stage content on the stage currently selected in
 * HorizontalStageController. The item's _state chooses which data object is built, and its
 * texture's name, or the texture itself for an intro, becomes the asset reference.
 * NewStageLevelTool.isLevelView decides whether the content goes into the level lists or the intro
 * lists, and some kinds are accepted in only one of the two views. After any change the stage is
 * redrawn, repositioned and the tool's fields are refreshed.
 */
using UnityEngine;

public class Ingredient : LPUIListItem {
	#region variables
	public IngredientState _state = IngredientState.None;
	public UITexture _texture;
	#endregion
	#region implements
	/// <summary>
	/// Does nothing at all, refreshes included, when no stage is selected. Otherwise it builds at
	/// most one entry per click.
	/// </summary>
	public void OnButtonClickedCreate() {
		bool isLevel = NewStageLevelTool.instance.isLevelView;
		HorizontalStageData data = HorizontalStageController.instance.GetCurrentStageData();
		if(data != null) {
			switch(_state) {
				case IngredientState.Gate:
				{
					if(isLevel) {
						// Stage index 0 never receives a gate, and the Level case below removes
						// any gate it has.
						if(data.index != 0) {
							GateData gate = new GateData();
							gate.spriteName = _texture.mainTexture.name;
							gate.depth = 11;
							if(data.lstLevel != null && data.lstLevel.Count > 0) {
								// The gate sits at half the first level's value, for example 0.4
								// becomes 0.2. Existing levels are not recomputed, so adding a
								// gate after the levels leaves them spread from 0.
								float totalValue = data.lstLevel[0].value;
								gate.value = totalValue * 0.5f;
							}
							else {
								gate.value = 0.05f;
							}
							data.gate = gate;
						}
					}
					break;
				}
				case IngredientState.Bonus:
				{
					if(isLevel) {
						BonusData gate = new BonusData();
						gate.spriteName = _texture.mainTexture.name;
						gate.depth = 9;
						data.bonus = gate;
					}
					break;
				}
				case IngredientState.Level:
				{
					if(isLevel) {
						// Regenerating replaces every previous level rather than appending.
						data.lstLevel.Clear();
						
						if(data.index == 0) {
							data.gate = null;
						}
						
						// Levels are spread between the gate value and 1, so placing the gate
						// before the levels changes where they land.
						float totalValue = (data.gate != null ? data.gate.value : 0.0f);
						int startLevel = data.startLevel;
						// If endLevel is less than startLevel, the count is zero or negative and
						// the list stays empty.
						int levelCnt = data.endLevel - startLevel + 1;
						
						for(int i = 0; i < levelCnt; ++i) {
							LevelData level = new LevelData();
							level.level = i+startLevel;
							level.spriteName = _texture.mainTexture.name;
							level.depth = 11;
							// Even spacing that leaves out both ends. With a gate of 0.2 and
							// levels 3 to 5 (count 3), the values are 0.2+0.8×1/4=0.4, then 0.6,
							// then 0.8.
							level.value = totalValue + (1.0f - totalValue) * (((float)i+1)/((float)(levelCnt+1)));
							data.lstLevel.Add(level);
						}
					}
					break;
				}
				case IngredientState.Road:
				{
					if(isLevel) {
						RoadData road = new RoadData();
						road.category = 1;
						road.pos = Vector3.zero;
						// The road width is taken from the texture's pixel height, and the new
						// road replaces every existing road.
						road.width = _texture.mainTexture.height;
						road.prefix = _texture.mainTexture.name;
						data.lstRoad.Clear();
						data.lstRoad.Add(road);
					}
					break;
				}
				case IngredientState.Intro:
				{
					// An intro works in both views and stores the texture object, not its name.
					// The cast gives null if the texture is not a Texture2D.
					data.introTexture = _texture.mainTexture as Texture2D;
					break;
				}
				case IngredientState.Deco:
				{
					DecoData deco = new DecoData();
					deco.spriteName = _texture.mainTexture.name;
					deco.depth = 11;
					deco.pos = Vector3.zero;
					deco.rotate = Vector3.zero;
					deco.scale = Vector3.one;
					// Deco, Ani and Sprite items work in both views: the intro view adds them to
					// the intro lists, the level view to the level lists.
					if(!isLevel) {
						data.lstIntroDeco.Add(deco);
					}
					else {
						data.lstDeco.Add(deco);
					}
					break;
				}
				case IngredientState.BG:
				{
					DecoData deco = new DecoData();
					deco.spriteName = _texture.mainTexture.name;
					deco.depth = 1;
					deco.pos = Vector3.zero;
					deco.rotate = Vector3.zero;
					deco.scale = Vector3.one;
					// A background is added in either view and always uses depth 1, below the
					// depth 11 used for the other content.
					data.lstBG.Add(deco);
					break;
				}
				case IngredientState.Ani:
				{
					AniData ani = new AniData();
					ani.spriteName = _texture.mainTexture.name;
					ani.pos = Vector3.zero;
					ani.depth = 11;
					ani.rotate = Vector3.zero;
					ani.scale = Vector3.one;
					ani.pivot = UIWidget.Pivot.Center;
					ani.speed = 1.0f;
					if(!isLevel) {
						data.lstIntroAni.Add(ani);
					}
					else {
						data.lstAni.Add(ani);
					}
					break;
				}
				case IngredientState.Sprite:
				{
					SpriteData sprite = new SpriteData();
					sprite.spriteName = _texture.mainTexture.name;
					sprite.pos = Vector3.zero;
					sprite.depth = 11;
					sprite.rotate = Vector3.zero;
					sprite.scale = Vector3.one;
					sprite.fps = 10;
					if(!isLevel) {
						data.lstIntroSprite.Add(sprite);
					}
					else {
						data.lstSprite.Add(sprite);
					}
					break;
				}
				case IngredientState.Balloon:
				{
					// A balloon is accepted only in the intro view. Its text is the balloon-key
					// field's current value from NewStageLevelTool.
					if(!isLevel) {
						BalloonData balloon = new BalloonData();
						balloon.spriteName = _texture.mainTexture.name;
						balloon.pos = Vector3.zero;
						balloon.depth = 11;
						balloon.rotate = Vector3.zero;
						balloon.scale = Vector3.one;
						balloon.width = 100;
						balloon.height = 100;
						balloon.text = NewStageLevelTool.instance._key.value;
						data.lstIntroBalloon.Add(balloon);
					}
					break;
				}
				default:
					break;
			}	
		
			// Redrawing before repositioning lets the new content be laid out before the tool's
			// labels are refreshed.
			HorizontalStageController.instance.UpdateStage();				
			HorizontalStageController.instance.UpdateStagePosition();
			NewStageLevelTool.instance.UpdateStageLevelToolInfo();
		}
	}
	#endregion
}
