/*
 * Owns the play board: it builds one cell object per hex of a plate or rectangular grid and keeps
 * the Piece in each cell in pieces, which is indexed by HexCell.id. initBoard has to run first,
 * since almost every other method reads grid, cells or pieces. A dragged group is anchored at the
 * board cell under its first piece and then checked, highlighted or placed. tryDispel clears every
 * strip whose pieces can all burn, collects treasures whose whole area was cleared, and reports a
 * score to GameController. The hammer and boom items remove pieces directly and then ask
 * GameController to check for the end of the game.
 */
using UnityEngine;

using LormeNix;

using System.Collections.Generic;

public class TPieceBoard : MonoBehaviour
{
	public IHexMap grid;

	/// <summary>
	/// Set by initBoard to the grid's cell count.
	/// </summary>
	private int cellsCount;

	public ProductUI pui;

	/// <summary>
	/// The strips that tryDispel checks for clearing, taken from grid.strips.
	/// </summary>
	public HexStrip[] disList;

	private const float DispelTimeSpan = 0.2f;

	[System.NonSerialized]
	public TLevelMap map;

	[System.NonSerialized]
	public TPieceCell[] cells;

	[System.NonSerialized]
	public Piece[] pieces;

	[System.NonSerialized]
	public Treasure[] treasures;

	public GameObject collectTarget;

	private Vector3 collectTargetPosition;

	public GameObject PieceCellPrefab;

	public Treasure[] treasurePrefabs;

	/// <summary>
	/// Ids of direction pieces already entered during one isFlammable evaluation. tryDispel empties
	/// it before each cell is checked.
	/// </summary>
	private HashSet<int> dirCache = new HashSet<int>();

	/// <summary>
	/// True only while tryDispel ignites cells; dispelOneByOne resets it before returning.
	/// </summary>
	public bool isDispelling;

	private void Start()
	{
		// Cached once here and used as the fly-to point for every collected treasure.
		collectTargetPosition = this.collectTarget.transform.position;
		MessageCenter.mc.notify(MessageCenter.MessageID.clearBoard);
	}

	/// <summary>
	/// Pieces are parented to cell objects in _putPiece, so destroying the old cells also destroys
	/// their pieces. pieces is then replaced with an all-null array.
	/// </summary>
	public void initBoard(MapType mapType)
	{
		if(this.cells != null){
			cellsCount = this.cells.Length;
			for(int i=0;i<cellsCount;i++){
				Destroy(cells[i].gameObject);
			}
			cells = null;
		}

		if(mapType == MapType.Plate){
			grid = new HexPlate(GlobalInfo.BoardLen, GlobalInfo.BoardA, 0,0);
		}
		else{
			grid = new HexGrid(GlobalInfo.GridWidth, GlobalInfo.GridHeight, GlobalInfo.BoardA, 0,0);
		}

		cellsCount = grid.cellArray.Length;
		cells = new TPieceCell[cellsCount];
		pieces = new Piece[cellsCount];

		for(int i=0;i<cellsCount;i++){
			HexCell cell = grid.cellArray[i];
			GameObject go = GameObject.Instantiate(PieceCellPrefab);
			go.transform.parent = this.transform;
			go.transform.localPosition = cell.position;
			TPieceCell tc = go.GetComponent<TPieceCell>();
			tc.cellInfo = cell;
			// Stored by cell.id, not by the loop index.
			cells[cell.id] = tc;
		}
		
		disList = grid.strips;
	}

	/// <summary>
	/// states is indexed by cell id, and a true entry means that cell was cleared in this pass. A
	/// treasure is collected only when every cell of its area is marked; for an area of cells 3, 4
	/// and 9 with only 3 and 4 marked, nothing is collected.
	/// </summary>
	public void tryCollectTreasure(bool[] states){
		if(states == null || states.Length == 0){
			return;
		}
		
		if(treasures == null || treasures.Length == 0){
			return;
		}
		
		int treasureCount = treasures.Length;

		int stateLen = states.Length;

		for(int i=0;i<treasureCount;i++){
			Treasure treasure = treasures[i];
			int areaCellCount = treasure.cellInfos.Length;
			
			bool areaCleared=true;
			for(int k=0;k<areaCellCount;k++){
				int cellID = treasure.cellInfos[k].id;
				if(!states[cellID]){
					areaCleared = false;
					break;
				}
			}
			
			if(areaCleared){
				treasure.collect(collectTargetPosition);
			}
		}
	}

	/// <summary>
	/// Returns how many distinct cells were cleared, or 0 when no strip qualifies. A strip
	/// qualifies only when every cell in it is flammable.
	/// </summary>
	public int tryDispel()
	{
		bool dispelCouldHappen=false;

		int dispelCount=0;

		List<int> idList = new List<int>();

		Vector3 pos = Vector3.zero;

		bool[] marks = new bool[grid.cellArray.Length];

		List<HexStrip> stripList = new List<HexStrip>();
		List<bool> stripPingList = new List<bool>();

		//prepare dispel
		int stripCount = disList.Length;
		bool specialHPing = false;

		for(int i=0;i<stripCount;i++){

			int[] idArrays = disList[i].allID;

			//check if they can dispel
			dispelCouldHappen = true;
			// Set when a direction piece in the strip points along the strip's own axis: isPing
			// with R, isLeftUp with S, isRightUp with Q. Such a strip shows an arrow instead of
			// fireworks.
			specialHPing = false;
			for(int k=0;k<idArrays.Length;k++){

				// Cleared for each cell, so every isFlammable call starts its recursion fresh.
				dirCache.Clear();

				if(!isFlammable(idArrays[k])){
					dispelCouldHappen = false;
				}

				//special case for directionalPiece
				Piece p = pieces[idArrays[k]];
				if(p != null && p.Type == PieceType.Dir){
					CptDirectionLimit cdl = p.dirLimitComponent;
					if(cdl.isPing && disList[i].direction == HexDirection.R){
						specialHPing = true;
					}
					else if(cdl.isLeftUp && disList[i].direction == HexDirection.S){
						specialHPing = true;
					}
					else if(cdl.isRightUp && disList[i].direction == HexDirection.Q){
						specialHPing = true;
					}
				}
			}

			if(!dispelCouldHappen){
				continue;
			}
			else{
				stripList.Add(disList[i]);
				stripPingList.Add(specialHPing);
			}

			//add to the general id list
			for(int k=0;k<idArrays.Length;k++){

				// A cell shared by two qualifying strips is added only once, so it counts once in
				// the score and in the average position, though it is still marked.
				if(!idList.Contains(idArrays[k])){
					pos += cells[idArrays[k]].transform.position;
					idList.Add(idArrays[k]);
				}

				marks[idArrays[k]] = true;
			}
		}


		dispelCount = idList.Count;
		if(dispelCount <= 0){
			return 0;
		}

		//execu dispel
		this.isDispelling = true;

		for(int i=0;i<stripList.Count;i++){
			if(stripPingList[i]){
				EffectSpawner.effect.fireArrow(stripList[i].first.position, stripList[i].end.position);
			}
			else{
				EffectSpawner.effect.fireworksLine(stripList[i].first.position, stripList[i].end.position);
			}
		}

		// Average of the distinct cleared cells. For example, cells at x = 0 and x = 2 give a
		// position of x = 1 for the score display.
		pos /= idList.Count;

		// Cells are ignited before treasures are checked and before the score is added.
		dispelOneByOne(idList);

		tryCollectTreasure(marks);

		GameController.game.addScore(dispelCount, pos, true);

		return dispelCount;
	}
	
	/// <summary>
	/// Ignites every listed cell within this call, in list order, and only then clears isDispelling
	/// and checks for termination.
	/// </summary>
	private void dispelOneByOne(List<int> idList){
		for(int i=0;i<idList.Count;i++){
			doIgnite(idList[i]);
		}
		
		this.isDispelling = false;

		GameController.game.checkTermination();
	}

	public bool canPutPiece(int id)
	{
		if(id<0 || id> this.cellsCount){
			return false;
		}

		return this.pieces[id] == null;
	}

	//check if a piece in a cell is flammable
	public bool isFlammable(int id){
		if(id<0 || id >= grid.cellArray.Length){
			return false;
		}

		Piece p = pieces [id];
		if(p == null || (p.IsLockAble && p.lockComponent.IsLocked) || !p.IsIgniteAble){
			return false;
		}

		//center piece use, the only place take part recursion
		HexCell cell = grid.cellArray[id];
		int[] list;
		int count = 0;
		
		//if the piece is a direction piece
		if(p.isDirLimited){
			CptDirectionLimit d = p.dirLimitComponent;
			
			// A direction piece already entered counts as flammable, which ends cycles between
			// linked direction pieces.
			if(this.dirCache.Contains(id)){
				return true;
			}
			
			dirCache.Add(id);


			if(d.isPing){
				// The strip is picked by the cell's own coordinate: RStrips by r, SStrips by s and
				// QStrips by q.
				list = grid.RStrips[cell.hex.r].allID;
				count = list.Length;
				for(int i=0;i<count;i++){
					if(dirCache.Contains(list[i])){
						continue;
					}

					if(!isFlammable(list[i])){
						return false;
					}
				}
			}
			
			if(d.isLeftUp){
				list = grid.SStrips[cell.hex.s].allID;
				count = list.Length;
				for(int i=0;i<count;i++){
					if(dirCache.Contains(list[i])){
						continue;
					}

					if(!isFlammable(list[i])){
						return false;
					}
				}
			}
			
			if(d.isRightUp){
				list = grid.QStrips[cell.hex.q].allID;
				count = list.Length;
				for(int i=0;i<count;i++){
					if(dirCache.Contains(list[i])){
						continue;
					}
					
					if(!isFlammable(list[i])){
						return false;
					}
				}
			}
		}

		return true;
	}
	
	/// <summary>
	/// Converts the world point to a board cell. The hit succeeds only on an unlocked Normal piece;
	/// it then removes that piece, uses up one hammer and scores 1.
	/// </summary>
	public void hammerHitAtPos(Vector3 pos)
	{
		Vector3 localPos = this.transform.InverseTransformPoint(pos);
		HexCell cell = this.grid.getCellFromPixel(localPos);
		if(cell == null || this.pieces[cell.id] == null || this.pieces[cell.id].Type != PieceType.Normal || (this.pieces[cell.id].IsLockAble && this.pieces[cell.id].lockComponent.IsLocked)){
			SoundPlayer.sound.propFail();
		}else{
			EffectSpawner.effect.hammerExplode(pos);
			SoundPlayer.sound.hammerHit();

			// The slot is freed at once, so checkTermination sees the cell as empty while the
			// object lives on for 0.3 seconds.
			clearCell(cell.id, 0.3f);

			ProductManager.pm.HammerCount--;
			this.pui.refreshText();

			GameController.game.checkTermination();
			GameController.game.addScore(1, pos, true);
		}
	}

	/// <summary>
	/// The array entry is cleared immediately and the object is destroyed after the delay. Nothing
	/// is ignited or scored here.
	/// </summary>
	public void clearCell(int id, float delay=0)
	{
		if(pieces[id] != null){
			GameObject.Destroy(pieces[id].gameObject, delay);
			pieces[id] = null;
		}
	}

	/// <summary>
	/// The center cell is cleared whatever it holds, while each of the six neighbours is cleared
	/// only when it holds an unlocked Normal piece. The score is 1 plus the number of neighbours
	/// cleared, so three eligible neighbours give 4, even when the center was empty.
	/// </summary>
	public void boomAtPos(Vector3 pos){

		Vector3 localPos = this.transform.InverseTransformPoint(pos);
		HexCell cell = this.grid.getCellFromPixel(localPos);
		if(cell == null){
			SoundPlayer.sound.propFail();
		}else{
			Vector3 boomPos = cell.position;
			boomPos.z = -1;

			EffectSpawner.effect.boom(boomPos);
			SoundPlayer.sound.boom();
			int centerID = cell.id;
			clearCell(centerID, 0f);

			int score = 1;

			for(int i=0;i<6;i++){
				Hex nkey = Hex.Neighbor(grid.cellArray[centerID].hex, i);

				cell = grid.getCellFromHex(nkey);
				if(cell == null || pieces[cell.id] == null){
					continue;
				}
				else{
					if(pieces[cell.id].Type != PieceType.Normal || (pieces[cell.id].IsLockAble && pieces[cell.id].lockComponent.IsLocked)){
						continue;
					}

					clearCell(cell.id, 0.4f);
					score ++;
				}
			}

			ProductManager.pm.BoomCount--;
			this.pui.refreshText();
			GameController.game.checkTermination();
			GameController.game.addScore(score, pos, true);
		}
	}

	/// <summary>
	/// Returns the game to playing, advances one step and calls easyShape on every block waiting in
	/// GameController.
	/// </summary>
	public void revive()
	{
		GameController gc = GameController.game;

		gc.gameState = GameState.playing;

		this.pui.refreshText();

		SoundPlayer.sound.revive();

		gc.step();

		for(int i=0, len =gc.blocks.Length; i<len; i++){
			gc.blocks[i].easyShape();
		}
	}

	/// <summary>
	/// Removes every piece at once and starts a new empty TLevelMap with one reset TCellInfo per
	/// grid cell.
	/// </summary>
	public void clearBoard(){
		int cellCount = grid.cellArray.Length;
		for(int i=0;i<cellCount;i++){
			this.clearCell(i);
		}

		map = new TLevelMap();
		map.cellInfos = new TCellInfo[cellCount];
		for(int i=0;i<cellCount;i++){
			map.cellInfos[i].init();
		}

		map.conditions = new List<LevelClearanceCondition>();
	}

	/// <summary>
	/// Locked pieces are skipped. After an ignite, the neighbours are unlocked whether or not this
	/// piece survives.
	/// </summary>
	public void doIgnite(int id)
	{
		Piece p = pieces[id];
		if(p == null){
			return;
		}

		if(p.IsLockAble && p.lockComponent.IsLocked){
			return;
		}

		if(p.IsIgniteAble){
			p.igniteComponent.ignite();

			// The slot is freed only when hp reaches exactly 0. For example, ice with a life of 2
			// stays in its cell after the first ignite.
			if(p.igniteComponent.hp == 0){
				pieces[id] = null;
			}

			igniteNeighbor(id);
		}
	}

	/// <summary>
	/// Only unlocks locked neighbours; it does not ignite them.
	/// </summary>
	private void igniteNeighbor(int id)
	{
		for(int i=0;i<6;i++){
			Hex nkey = Hex.Neighbor(grid.cellArray[id].hex, i);
			
			HexCell cell = grid.getCellFromHex(nkey);
			if(cell == null){
				continue;
			}

			if(pieces[cell.id] == null){
				continue;
			}
			
			if(pieces[cell.id].IsLockAble && pieces[cell.id].lockComponent.IsLocked){
				pieces[cell.id].lockComponent.unlock();
				EffectSpawner.effect.lockBreak(cell.position);
			}
		}
	}


	/// <summary>
	/// Overwrites any existing entry without checking, so the callers test for an empty cell first.
	/// The piece is placed at zero offset under its cell object, and that cell's highlight is
	/// turned off.
	/// </summary>
	private void _putPiece(int id, Piece piece){
		piece.cellInfo = grid.cellArray[id];
		piece.transform.parent = cells[id].transform;
		piece.transform.localPosition = Vector3.zero;
		this.pieces[id] = piece;

		cells[id].setLiang(false);
	}


	public void addPiece(int id, int colorIndex)
	{
		if(pieces[id] != null){
			return;
		}

		// The index is cast directly to ColorType.
		CptColorable.ColorType colorType = (CptColorable.ColorType)colorIndex;

		Piece p = PieceSpawner.spawn.newNormalPiece(colorType);

		this._putPiece(id, p);
	}

	public void addIce(int id, int life)
	{
		if(pieces[id] != null){
			return;
		}
		
		Piece p = PieceSpawner.spawn.createPiece(PieceType.Ice);
		_putPiece(id, p);
		// HP is set only after the piece has been placed.
		p.igniteComponent.setHP(life);
	}

	/// <summary>
	/// An empty cell gets a new locked Normal piece, and an unlocked Normal piece gets locked. Any
	/// other piece type is left unchanged.
	/// </summary>
	public void addLock(int id)
	{
		Piece p = pieces [id];
		if(p != null && p.Type != PieceType.Normal){
			return;
		}

		if(p == null){
			p = PieceSpawner.spawn.newLockedNormalPiece();
			_putPiece(id, p);
		}
		else{
			if(!p.lockComponent.IsLocked){
				p.lockComponent.lockIt();
			}
		}
	}
	
	public void addDir(int id, bool ping, bool leftUp, bool rightUp){
		if(pieces[id] != null){
			return;
		}
		
		Piece p = PieceSpawner.spawn.createPiece(PieceType.Dir);
		_putPiece(id, p);

		CptDirectionLimit dl = p.dirLimitComponent;
		dl.setLimit(ping, leftUp, rightUp);
	}

	public void addIron(int id)
	{
		if(pieces[id] != null){
			return;
		}

		Piece p = PieceSpawner.spawn.createPiece(PieceType.Iron);
		_putPiece(id, p);
	}

	/// <summary>
	/// Places the treasure prefab whose model id is treasureID on a cell; it covers the board cells
	/// at its model's area offsets from that cell.
	/// </summary>
	public void addTreasure(int id, int treasureID)
	{
		Treasure prefab = null;
		for(int i=0;i<treasurePrefabs.Length;i++){
			// With no break, the last prefab whose id matches is the one used.
			if(treasurePrefabs[i].model.id == treasureID){
				prefab = treasurePrefabs[i];
			}
		}

		if(prefab == null){
			return;
		}

		Treasure treasure = GameObject.Instantiate(prefab);
		treasure.transform.parent = cells[id].transform;
		treasure.transform.localPosition = Vector3.zero;

		List<HexCell> area = new List<HexCell>();
		for(int i=0;i<treasure.model.area.Length;i++){
			// Area offsets that fall off the board are dropped, so a treasure near an edge needs
			// fewer cells cleared to be collected.
			HexCell cell = grid.getCellFromHex(grid.cellArray[id].hex + treasure.model.area[i]);
			if(cell != null){
				area.Add(cell);
			}
		}
		treasure.cellInfos = area.ToArray();

		List<Treasure> list = new List<Treasure>();
		if(treasures != null){
			list.AddRange(treasures);
		}
		list.Add(treasure);
		// The array is rebuilt one element larger on each add.
		treasures = list.ToArray();
	}

	public int getPieceCount(PieceType theType)
	{
		int count = 0;
		for(int i=0, len = pieces.Length; i<len; i++){
			// object.ReferenceEquals skips UnityEngine.Object's == override, so an entry whose
			// object was destroyed but is still referenced is still counted.
			if(!object.ReferenceEquals(pieces[i],null) && pieces[i].Type == theType){
				count ++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Tries each empty cell as an origin and returns true at the first one where every block
	/// offset lands on an empty board cell. For a three-cell line, the origin and both following
	/// cells must be free. A single fit is enough.
	/// </summary>
	public bool havePlentySpace(HexBlock block){
		int cellCount = cells.Length;
		int blockLen = block.cells.Length;

		for(int i=0;i<cellCount;i++){
			if(!canPutPiece(i)){
				continue;
			}

			Hex oldHex = cells[i].cellInfo.hex;

			int count = 0;

			for(int k=0;k<blockLen;k++){

				Hex newHex = oldHex + block.cells[k].hex;

				HexCell hexCell = grid.getCellFromHex(newHex);
				
				if(hexCell == null){
					break;
				}

				if(!canPutPiece(hexCell.id)){
					break;
				}
				
				count ++;
			}

			if(count == blockLen){
				//someone find one, find one is enough
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The anchor is the board cell under the first piece, and each piece's cellInfo.hex serves as
	/// its offset from that anchor. Returns false on an empty list, an anchor off the board, or any
	/// target that is off the board or occupied.
	/// </summary>
	public bool checkCanPut(List<Piece> pieceList)
	{
		if(pieceList.Count == 0){
			return false;
		}

		Vector3 localPos = this.transform.InverseTransformPoint(pieceList[0].transform.position);
		HexCell center = grid.getCellFromPixel(localPos);
		if(center == null){
			return false;
		}

		for(int i = pieceList.Count, k=0; k<i ;k++){

			Hex hex = center.hex + pieceList[k].cellInfo.hex;

			HexCell cell = grid.getCellFromHex(hex);

			if(cell == null){
				return false;
			}
			
			if(!canPutPiece(cell.id)){
				return false;
			}
		}
		return true;
	}

	public void setCellTip(bool clear, List<Piece> pieceList)
	{ 
		int cellLen = cells.Length;
		if(cellLen== 0){
			return;
		}

		for(int i=0;i<cellLen;i++){
			cells[i].setLiang(false);
		}

		if(clear){
			return;
		}

		// Unlike checkCanPut, this does not guard against an empty list when clear is false.
		Vector3 localPos = this.transform.InverseTransformPoint(pieceList[0].transform.position);
		
		HexCell center = grid.getCellFromPixel(localPos);
		if(center == null){
			return;
		}
		
		for(int i = pieceList.Count, k=0; k<i ;k++){

			Hex hex = center.hex + pieceList[k].cellInfo.hex;

			HexCell hexCell = grid.getCellFromHex(hex);
			
			if(hexCell != null){
				// Target cells are highlighted even when they are occupied; only cells off the
				// board are skipped.
				cells[hexCell.id].setLiang(true);
			}
		}
	}

	public void putPieces(List<Piece> list)
	{
		int count = list.Count;
		if(count == 0){
			return;
		}
		
		Vector3 localPos = this.transform.InverseTransformPoint(list[0].transform.position);
		HexCell bcell= grid.getCellFromPixel(localPos);
		
		if(bcell == null){
			return;
		}
		
		// Pieces whose target falls off the board are skipped without notice, but the score below
		// still uses the full list count.
		for(int i = 0; i< count; i++){
			Hex hex = bcell.hex + list[i].cellInfo.hex;

			HexCell cell = grid.getCellFromHex(hex);
			
			if(cell != null){
				_putPiece(cell.id, list[i]);
			}
		}

		// The step is advanced only after every piece has been stored.
		GameController.game.step();

		GameController.game.addScore(count, list[0].transform.position, false);
	}

}
