/*
 * Loads and saves the three job file types (image, character-outline and CAD, told apart by
 * extension) and keeps a five-entry recent-files menu. It also imports DXF drawings, orders the
 * CAD segment list by the registered group list, chains DXF segments into NC records, and fits or
 * centres the shapes in the output area. It handles group-list drag reordering and splits serial
 * input into ';'-terminated records. Loaders and savers share one record layout per shape and
 * exchange settings through the form's text boxes and combo boxes, so a field's read order must
 * match its write order.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace LaserDraw
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Casts the sender rather than naming one menu item, so the handler works for any
		/// recent-file entry; the extension picks the loader, and the name moves to the top of the
		/// list only when loading succeeds. Any exception is swallowed silently.
		/// </summary>
		private void toolStripMenuItemFile0_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripMenuItem tsItem = (ToolStripMenuItem)sender;

				System.IO.FileInfo fi = new System.IO.FileInfo(tsItem.Text);
				string ext = fi.Extension;
				ext = ext.ToLower();
				if (ext == ".lmjc" )
				{
					if( openSubMoji(tsItem.Text) ) fileNameSet( tsItem.Text );
				}else if (ext == ".lcac" )
				{
					if( openSubCad(tsItem.Text) ) fileNameSet( tsItem.Text );
				} else if (ext == ".limc" )
				{
					if( openSubImage(tsItem.Text) ) fileNameSet( tsItem.Text );
				}
			}
			catch { }
		}
		private void 終了ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	
		/// <summary>
		/// Reads a grey image job. The layout is a ushort, four floats, a bool, a uint feed, a byte
		/// origin index, an int height, an int width, then height×width bytes in row-major order.
		/// On success the tab switches to index 0.
		/// </summary>
		private bool openSubImage(string fName){
			BinaryReader br;
			try{
				FileStream fs = new FileStream( fName, System.IO.FileMode.Open );
				br = new BinaryReader( fs, Encoding.GetEncoding("Shift-JIS") );
			}
			catch {
				MessageBox.Show("ファイルのアクセスに失敗しました");
				return false;
			}
			try{
				br.ReadUInt16();   //レコード数・・・・・値は超時代の遺物　本来はヘッダー・データーサイズが必要
				textBoxIX.Text = Convert.ToString( br.ReadSingle() ); 	//長さ　描画レンジ
				textBoxIY.Text = Convert.ToString( br.ReadSingle() ); 	//文字Y描画レンジ
				textBoxPitX.Text = Convert.ToString( br.ReadSingle() );	//文字ピッチ
				textBoxPitY.Text = Convert.ToString( br.ReadSingle() );	//文字ピッチ
				checkBoxInvertFlag.Checked = br.ReadBoolean();    //濃淡反転
				textBoxFeed.Text = Convert.ToString( br.ReadUInt32() );	//送り速度
				comboBoxGenten.SelectedIndex = br.ReadByte();		//加工原点
				//
				int y = br.ReadInt32();
				int x = br.ReadInt32();
				byte[,] dat = new byte[y, x];
				for(int i = 0; i < y ; i++){
					for (int j = 0; j < x ; j++){
						// Reading a signed byte and casting back to byte keeps the bit pattern, so
						// a value written as 200 comes back as 200.
						dat[i, j] = (byte)br.ReadSByte();
					}
				}
				// The bitmap is built width-first (x, y) while the array is indexed [y, x].
				BitmapGrey bm = new BitmapGrey( new System.Drawing.Bitmap( x, y ) );		//ピットマップグレーイ
				bm.setDotToBitmapUnsafeFaster( dat );
				// Two separate copies are made, so the picture box and the stored original image
				// do not share one bitmap, and disposing the helper does not affect either.
				OrignalImage = new Bitmap( bm.Bitmap );
				pictureBox1.Image = new Bitmap( bm.Bitmap );
				bm.Dispose();
				tabControl1.SelectedIndex = 0;
				return true;
			}
			catch{
				MessageBox.Show("ファイル読込みエラー");
				return false;
			}finally{
				br.Close();
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Writes the same layout openSubImage reads, with a ushort 100 in the leading slot. The
		/// pixels come from the image currently shown in the picture box, not from the stored
		/// original.
		/// </summary>
		private bool saveSubImage( string fName ){
			BinaryWriter bw;
			try{
				FileStream fs = new FileStream( fName, System.IO.FileMode.Create );
				bw = new BinaryWriter( fs, Encoding.GetEncoding("Shift-JIS") );
			}
			catch {
				System.Windows.Forms.MessageBox.Show("ファイルのアクセスに失敗しました");
				return false;
			}
			try{
				this.Cursor = Cursors.WaitCursor;
				// The picture box image is copied first, so disposing the helper afterwards leaves
				// the displayed image intact.
				BitmapGrey bm = new BitmapGrey( new System.Drawing.Bitmap( (Bitmap)pictureBox1.Image ) );
				byte[,]dat;
				bm.setBitmapToDotUnsafeFaster( out dat, false );
				bm.Dispose();
				int x = dat.GetLength(1);
				int y = dat.GetLength(0);
				short mode = 100;
				bw.Write( mode );
				// Any text that fails Convert (for example an empty feed box) throws into the
				// catch below, which shows the invalid-settings message and returns false.
				bw.Write( Convert.ToSingle( textBoxIX.Text ) );		//文字X描画I
				bw.Write( Convert.ToSingle( textBoxIY.Text ) );		//文字Y描画I
				bw.Write( Convert.ToSingle( textBoxPitX.Text ) );		//文字ピッチ
				bw.Write( Convert.ToSingle( textBoxPitY.Text ) );		//文字ピッチ
				bw.Write( checkBoxInvertFlag.Checked );		//濃淡反転
				bw.Write( Convert.ToUInt32( textBoxFeed.Text ) );		//送り速度
				bw.Write( Convert.ToByte( comboBoxGenten.SelectedIndex ) );	//加工原点
				//	dataを保存
				bw.Write( y );		//縦ドット数
				bw.Write( x );		//横ドット数
				for (int i = 0; i < y; i++){
					for( int j = 0; j < x; j++ ){
						bw.Write( dat[i, j] );
					}
				}
				bw.Close();
				return true;
			}
			catch{
				MessageBox.Show("保存できません。設定データーの値が不正です");
				bw.Close();
				return false;
			}finally{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Loads a character-outline job. CadData is cleared before the header is read, and the
		/// finally block redraws and resets the tool even on failure, so a read error can leave a
		/// partly filled list on screen.
		/// </summary>
		private bool openSubMoji(string fName){
			BinaryReader br;
			try{
				FileStream fs = new FileStream( fName, System.IO.FileMode.Open );
				br = new BinaryReader( fs, Encoding.GetEncoding("Shift-JIS") );
			}
			catch {
				MessageBox.Show("ファイルのアクセスに失敗しました");
				return false;
			}
			try{
				CadData.Clear();
				br.ReadUInt16();   //レコード数・・・・・値は超時代の遺物　本来はヘッダー・データーサイズが必要
				textBoxMX.Text = Convert.ToString( br.ReadSingle() ); 	//長さ　描画レンジ
				textBoxMY.Text = Convert.ToString( br.ReadSingle() ); 	//文字Y描画レンジ
				textBoxCR.Text = Convert.ToString( br.ReadSingle() );	//電子尺補正係数
				comboBoxWaku.SelectedIndex = br.ReadByte();		//枠種別
				comboBoxCutType.SelectedIndex = br.ReadByte();		//加工種別
				textBoxXYPit.Text = Convert.ToString( br.ReadSingle() );	//粗さキャンセル値長さ
				textBoxFeed.Text = Convert.ToString( br.ReadUInt32() );	//送り速度
				comboBoxGenten.SelectedIndex = br.ReadByte();		//加工原点

				// Called after the header fields are set and before any records are read, so it
				// sees the loaded frame settings.
				wakuLineSet();
				MojiCadRecord dat = new MojiCadRecord();
				int datCnt = br.ReadInt32();
				GrpCount = 0;
				uint id = 0;
				uint id2;

				// Stored group ids are renumbered as a running counter that increases whenever the
				// id differs from the previous record's id. For stored ids 0,0,5,5,2 the groups
				// become 0,0,1,1,2. Leading records with id 0 stay in group 0.
				for (int i = 0; i < datCnt; i++){
					id2 = br.ReadUInt32();
					if ( id2 != id ){
						id = id2;
						GrpCount++;
					}
					dat.Grp = GrpCount;
					dat.No = br.ReadInt32();
					dat.Patern = br.ReadByte();
					dat.Xs = br.ReadDouble();
					dat.Ys = br.ReadDouble();
					dat.Xe = br.ReadDouble();
					dat.Ye = br.ReadDouble();
					dat.Cx = br.ReadDouble();
					dat.Cy = br.ReadDouble();
					dat.R = br.ReadDouble();
					dat.RL = br.ReadByte();
					dat.TopFlag = br.ReadBoolean();
					// Each record is added to CadData right after its fields are filled; dat is
					// reused for the next record.
					CadData.Add( dat );
				}
				br.Close();
				tabControl1.SelectedIndex = 1;
				return true;
			}
			catch {
				MessageBox.Show("ファイル読込みエラー");
				br.Close();
				return false;
			}finally{
				this.Cursor = Cursors.Default;
				cadView();
				setToolButton( 0 );		//図形カーソル
			}
		}
		/// <summary>
		/// The header layout matches openSubMoji: three floats, two combo indexes as bytes, a
		/// float, the feed and the origin byte, then the record count and the records in CadData
		/// order.
		/// </summary>
		private bool saveSubMoji( string fName ){
			BinaryWriter bw;
			try{
				FileStream fs = new FileStream( fName, System.IO.FileMode.Create );
				bw = new BinaryWriter( fs, Encoding.GetEncoding("Shift-JIS") );
			}
			catch {
				System.Windows.Forms.MessageBox.Show("ファイルのアクセスに失敗しました");
				return false;
			}
			try{
				this.Cursor = Cursors.WaitCursor;
				short mode = 100;
				bw.Write( mode );
				bw.Write( Convert.ToSingle( textBoxMX.Text ) );		//文字X描画I
				bw.Write( Convert.ToSingle( textBoxMY.Text ) );		//文字Y描画I
				bw.Write( Convert.ToSingle( textBoxCR.Text ) );		//切削にE
				bw.Write( Convert.ToByte( comboBoxWaku.SelectedIndex ) );		//左回り、右機械、右カッター
				bw.Write( Convert.ToByte( comboBoxCutType.SelectedIndex ) );		//左回り、右機械、右カッター
				bw.Write( Convert.ToSingle( textBoxXYPit.Text ) );	//判定値長さ
				bw.Write( Convert.ToUInt32( textBoxFeed.Text ) );		//送り速度
				bw.Write( Convert.ToByte( comboBoxGenten.SelectedIndex ) );	//加工原点
				//	dataを保存
				bw.Write( CadData.Count );		//データー件数
				MojiCadRecord dat;
				for (int i = 0; i < CadData.Count; i++){
					dat = (MojiCadRecord)CadData[i];
					// The per-record field order matches the reads in openSubMoji and openSubCad;
					// changing one side breaks files written by the other.
					bw.Write( dat.Grp );
					bw.Write( dat.No );
					bw.Write( dat.Patern );
					bw.Write( dat.Xs );
					bw.Write( dat.Ys );
					bw.Write( dat.Xe );
					bw.Write( dat.Ye );
					bw.Write( dat.Cx );
					bw.Write( dat.Cy );
					bw.Write( dat.R );
					bw.Write( dat.RL );
					bw.Write( dat.TopFlag );
				}
				bw.Close();
				return true;
			}
			catch{
				MessageBox.Show("保存できません。設定データーの値が不正です");
				bw.Close();
				return false;
			}finally{
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Loads a CAD job. Its header differs from the character file: two floats, then a byte and
		/// a float that are read and discarded, the feed and the origin. Records use the same
		/// layout and group renumbering as openSubMoji.
		/// </summary>
		private bool openSubCad(string fName){
			BinaryReader br;
			try{
				FileStream fs = new FileStream( fName, System.IO.FileMode.Open );
				br = new BinaryReader( fs, Encoding.GetEncoding("Shift-JIS") );
			}
			catch {
				MessageBox.Show("ファイルのアクセスに失敗しました");
				return false;
			}
			try{
				CadData.Clear();
				br.ReadUInt16();   //レコード数・・・・・値は超時代の遺物　本来はヘッダー・データーサイズが必要
				textBoxCX.Text = Convert.ToString( br.ReadSingle() ); 	//長さ　描画レンジ
				textBoxCY.Text = Convert.ToString( br.ReadSingle() ); 	//文字Y描画レンジ
				br.ReadByte();
				br.ReadSingle();
				textBoxFeed.Text = Convert.ToString( br.ReadUInt32() );	//送り速度
				comboBoxGenten.SelectedIndex = br.ReadByte();		//加工原点
				// Called before the records exist, so the drawing area is set from the loaded
				// header sizes rather than from the shapes.
				cadEriaSet(true);
				MojiCadRecord dat = new MojiCadRecord();
				int datCnt = br.ReadInt32();
				GrpCount = 0;
				uint id = 0;
				uint id2;

				for (int i = 0; i < datCnt; i++){
					id2 = br.ReadUInt32();
					if ( id2 != id ){
						id = id2;
						GrpCount++;
					}
					dat.Grp = GrpCount;

					dat.No = br.ReadInt32();
					dat.Patern = br.ReadByte();
					dat.Xs = br.ReadDouble();
					dat.Ys = br.ReadDouble();
					dat.Xe = br.ReadDouble();
					dat.Ye = br.ReadDouble();
					dat.Cx = br.ReadDouble();
					dat.Cy = br.ReadDouble();
					dat.R = br.ReadDouble();
					dat.RL = br.ReadByte();
					dat.TopFlag = br.ReadBoolean();
					CadData.Add( dat );
				}
				// 読込んだ登録済み(RL>0)のグループを登録リストへ戻す（変換はこのリストの順に行う）
				listBox1.Items.Clear();
				foreach ( MojiCadRecord r in CadData ) if ( r.RL > 0 && ! listBox1.Items.Contains( "ID" + r.Grp ) ) listBox1.Items.Add( "ID" + r.Grp );
				// Set to the last counter value, so new groups created after loading are numbered
				// above every loaded group.
				maxID = GrpCount;
				br.Close();
				tabControl1.SelectedIndex = 2;
				return true;
			}
			catch {
				MessageBox.Show("ファイル読込みエラー");
				br.Close();
				return false;
			}finally{
				this.Cursor = Cursors.Default;
				cadView();
				setToolButton( 0 );		//図形カーソル
			}
		}
		/// <summary>
		/// Writes zero into the byte and float slots that openSubCad skips, keeping the header the
		/// same length as the one it reads.
		/// </summary>
		private bool saveSubCad( string fName ){
			BinaryWriter bw;
			try{
				FileStream fs = new FileStream( fName, System.IO.FileMode.Create );
				bw = new BinaryWriter( fs, Encoding.GetEncoding("Shift-JIS") );
			}
			catch {
				System.Windows.Forms.MessageBox.Show("ファイルのアクセスに失敗しました");
				return false;
			}
			try{
				this.Cursor = Cursors.WaitCursor;
				short mode = 100;
				bw.Write( mode );
				bw.Write( Convert.ToSingle( textBoxCX.Text ) );		//文字X描画I
				bw.Write( Convert.ToSingle( textBoxCY.Text ) );		//文字Y描画I
				bw.Write( Convert.ToByte( 0 ) );
				bw.Write( Convert.ToSingle( 0 ) );
				bw.Write( Convert.ToUInt32( textBoxFeed.Text ) );		//送り速度
				bw.Write( Convert.ToByte( comboBoxGenten.SelectedIndex ) );	//加工原点
				//	dataを保存
				bw.Write( CadData.Count );		//データー件数
				MojiCadRecord dat;
				for (int i = 0; i < CadData.Count; i++){
					dat = (MojiCadRecord)CadData[i];
					bw.Write( dat.Grp );
					bw.Write( dat.No );
					bw.Write( dat.Patern );
					bw.Write( dat.Xs );
					bw.Write( dat.Ys );
					bw.Write( dat.Xe );
					bw.Write( dat.Ye );
					bw.Write( dat.Cx );
					bw.Write( dat.Cy );
					bw.Write( dat.R );
					bw.Write( dat.RL );
					bw.Write( dat.TopFlag );
				}
				bw.Close();
				return true;
			}
			catch{
				MessageBox.Show("保存できません。設定データーの値が不正です");
				bw.Close();
				return false;
			}finally{
				this.Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// Maintains the five recent-file slots as a most-recent-first list without duplicates. idx
        /// is the slot that already holds the name (10 if none), and only the slots above it shift
        /// down. For a name found in slot 2, slot 2 takes slot 1, slot 1 takes slot 0, slot 0 takes
        /// the name, and slots 3 and 4 are untouched. A new name shifts everything and drops slot
        /// 4.
        /// </summary>
        private void fileNameSet( string fName ){
			System.IO.FileInfo fi = new System.IO.FileInfo(fName);
			string ext = fi.Extension;
			ext = ext.ToLower();
			// Names without one of the three job extensions leave the menu and addFileName
			// unchanged.
			if (ext != ".lmjc" && ext != ".limc" && ext != ".lcac" ) return;
			byte idx = 10;
			if ( toolStripMenuItemFile4.Text  ==  fName ) idx = 4;
			else if(　toolStripMenuItemFile3.Text  ==  fName ) idx = 3;
			else if(　toolStripMenuItemFile2.Text ==  fName ) idx = 2;
			else if(　toolStripMenuItemFile1.Text ==  fName　) idx = 1;
			else if(　toolStripMenuItemFile0.Text ==  fName　) idx = 0;
			if (idx > 3) toolStripMenuItemFile4.Text = toolStripMenuItemFile3.Text;
			if (idx > 2) toolStripMenuItemFile3.Text = toolStripMenuItemFile2.Text;
			if (idx > 1) toolStripMenuItemFile2.Text = toolStripMenuItemFile1.Text;
			if (idx > 0) toolStripMenuItemFile1.Text = toolStripMenuItemFile0.Text;
			toolStripMenuItemFile0.Text = fName;
			addFileName = fName;
		}

		/// <summary>
		/// Replaces the current CAD shapes and group list with the lines (1), arcs (3) and circles
		/// (4) from a DXF file; other DXF patterns are dropped. Imported records start with group 0
		/// and RL 0, so nothing is registered yet.
		/// </summary>
		private void buttonDxfOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "DXFファイル|*.dxf";
			System.Windows.Forms.DialogResult ret = ofd.ShowDialog();
			if (ret == DialogResult.OK)
			{
				ClassDxf cDxf = new ClassDxf();
				bool bRet = cDxf.fileOpenDxf( ofd.FileName );
				if ( ! bRet ) { ofd.Dispose(); return; }
				listBox1.Items.Clear();
				CadData.Clear();
				for ( int i = 0; i < ClassDxf.DxfDat.Count; i++ ) {
					DxfDataRecord d = (DxfDataRecord)ClassDxf.DxfDat[i];
					if ( d.Patern == 1 || d.Patern == 3 || d.Patern == 4 ) {
						CadData.Add( new MojiCadRecord( 0, 0, d.Patern, 0, d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy, d.R, false ,false ));
					}
				}
				// The shared static DXF list is emptied once copied, so later code reading
				// ClassDxf.DxfDat sees nothing from this import.
				ClassDxf.DxfDat.Clear();
				douitusakujyo();
				cadView();
			}
			ofd.Dispose();
		}

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			listBox1.Items.Clear();
			CadData.Clear();
			cadView();
		}

		/// <summary>
		/// Rebuilds CadData so that segments of the groups listed in listBox1 come first, in list
		/// order and file order within each group, followed by every unlisted segment. It then runs
		/// the NC conversion and switches to the XYZ tab. List items have the form "ID"+group, so
		/// Substring(2) yields the number.
		/// </summary>
		private void buttonCadPath_Click(object sender, System.EventArgs e)
		{
			if ( panelMsg.Visible ) return;
			cadChkClear();						//圖形登録のクリア
			bool found = false;
			System.Collections.ArrayList dat1 = new System.Collections.ArrayList();
			for (int i = 0; i < CadData.Count; i++) dat1.Add( CadData[i] );
			CadData.Clear();
			for (int i = 0; i < listBox1.Items.Count; i++) {
				string lin = listBox1.Items[ i ].ToString();
				uint seq = Convert.ToUInt32( lin.Substring(2) );
				for (int j = 0; j < dat1.Count; j++) {
					MojiCadRecord dat = (MojiCadRecord)dat1[ j ];
					if ( dat.Grp == seq ) {
						CadData.Add( dat );
						// Chk is set on the copy held in dat1 and written back, so the second pass
						// can tell which segments were already placed.
						dat.Chk = true;
						dat1[ j ] = dat;
						found = true;
					}
				}
			}
			for (int j = 0; j < dat1.Count; j++) {
				MojiCadRecord dat = (MojiCadRecord)dat1[ j ];
				if ( dat.Chk == false ) CadData.Add( dat );
			}
			// The check runs after CadData is rebuilt, so even when no listed group matched,
			// CadData holds every segment again.
			if ( ! found ) {
				System.Windows.Forms.MessageBox.Show("変換する図形が作成されていません");
				return;
			}
			if ( ! NcOutSub( 0, false ) ) return;
			tabControl1.SelectedIndex = 3;		//NC設定XYZ画面
			Stop = true;
			this.Cursor	= Cursors.Default;
			// Setting the maximum one past the NC record count and moving the value there puts the
			// view at the end of the generated program.
			vScrollBar1.Maximum = ClassNc.ncData.Count + 1;
			vScrollBar1.Value = vScrollBar1.Maximum;
			buttonXYZ_Click( sender, e );
		}

		/// <summary>
		/// Chains the DXF segments into ClassNc.ncData by repeatedly taking the first remaining
		/// segment that starts or ends at the last point (compared through ClassCall.chkEps). Each
		/// pass removes one segment, so the loop ends after as many passes as there are segments.
		/// The -99999 start point makes the first pass fall to the unconnected case unless a circle
		/// is present.
		/// </summary>
		private bool NcOutSubCad(){
			setToolButton( 0 );					//図形カーソル  図形登録のクリア
			cadChkClear();						//図形登録のクリア
			if (  ClassDxf.DxfDat.Count <= 0 ) {
                MessageBox.Show("図形が作成されていません");
				return false;
			}
			Stop = false;
			this.Cursor = Cursors.WaitCursor;
			panelMsg.Visible = true;
			buttonCancel.Focus();
			System.Windows.Forms.Application.DoEvents();
			ClassNc.ncData.Clear();
			DxfDataRecord d;
			System.Collections.ArrayList dtl = new System.Collections.ArrayList();
			for (int i = 0; i < ClassDxf.DxfDat.Count; i++) {
				dtl.Add( (DxfDataRecord)ClassDxf.DxfDat[i] );
			}
			double lx = -99999, ly = -99999;
			while( dtl.Count > 0 ){
				bool found = false;
				for (int i = 0; i < dtl.Count; i++) {
					d = (DxfDataRecord)dtl[i];
					if (d.Patern < 1 || d.Patern > 4 ) continue;
					// A full circle is taken on any pass, wherever it lies, with its start and end
					// both at the rightmost point (Cx+R, Cy), so the last point becomes that
					// point.
					if ( d.Patern == 4 ) {
						ClassNc.ncData.Add( new NcRecord( d.Patern, (d.Cx + d.R), d.Cy, (d.Cx + d.R), d.Cy, d.Cx, d.Cy, d.R ) );
						lx = d.Cx + d.R;
						ly = d.Cy;
						dtl.RemoveAt( i );
						found = true;
						break;
					}
					if ( d.Patern == 1 ) {
						if ( ClassCall.chkEps( lx, ly, d.Xs, d.Ys ) ) {
							ClassNc.ncData.Add( new NcRecord( d.Patern, d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy, d.R ) );
							lx = d.Xe;
							ly = d.Ye;
							dtl.RemoveAt( i );
							found = true;
							break;
						}
						// A line matched at its end is emitted reversed, so the cut continues from
						// the shared point. For a line (0,0)-(5,0) reached at (5,0), the record
						// runs (5,0) to (0,0) and the last point becomes (0,0).
						if ( ClassCall.chkEps( lx, ly, d.Xe, d.Ye ) ) {
							ClassNc.ncData.Add( new NcRecord( d.Patern, d.Xe, d.Ye, d.Xs, d.Ys, d.Cx, d.Cy, d.R ) );
							lx = d.Xs;
							ly = d.Ys;
							dtl.RemoveAt( i );
							found = true;
							break;
						}
					}else if ( d.Patern == 3 ) {
						//Arc		//2 = 3
						if ( ClassCall.chkEps( lx, ly, d.Xe, d.Ye ) ){
							// An arc reached at its end keeps its stored endpoints but is emitted
							// with pattern 2 instead of 3, and the last point moves to its start.
							ClassNc.ncData.Add( new NcRecord( 2, d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy, d.R ) );
							lx = d.Xs;
							ly = d.Ys;
							dtl.RemoveAt( i );
							found = true;
							break;
						}
						if ( ClassCall.chkEps( lx, ly, d.Xs, d.Ys ) ) {
							ClassNc.ncData.Add( new NcRecord( 3, d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy, d.R ) );
							lx = d.Xe;
							ly = d.Ye;
							dtl.RemoveAt( i );
							found = true;
							break;
						}
					}
				}
				// When nothing connects, a pattern-0 record positioned at the first remaining
				// segment's start is added, then that segment as stored. This is also the only
				// route for pattern 2 and out-of-range patterns.
				if ( ! found ) {
					d = (DxfDataRecord)dtl[0];
					ClassNc.ncData.Add( new NcRecord( 0, d.Xs, d.Ys, d.Xs, d.Ys, 0, 0, 0 ) );
					ClassNc.ncData.Add( new NcRecord( d.Patern, d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy, d.R ) );
					dtl.RemoveAt( 0 );
					lx = d.Xe;
					ly = d.Ye;
				}
			}
			//
			if ( Stop ) return false;
			panelMsg.Visible = false;
			Stop = true;
			return true;
		}

		private void buttonCadEriaSet_Click(object sender, System.EventArgs e)
		{
			cadEriaSet( true );
		}
		//図形をフィットまたはセンタリングさせる
		private void cadFitSub( bool bySet ){
			if ( CadData.Count <= 0 ) return;
			double xp, yp, xm, ym;
			getCadSizeSub( out xp, out yp, out xm, out ym, CadData );
			double lx = xp - xm;
			double ly = yp - ym;
			double mx = outSizeX / lx;
			double my = outSizeY / ly;
			double cX = ( xp + xm ) / 2;
			double cY = ( yp + ym ) / 2;
			if ( mx >= 1 && my >= 1 && my < mx ) mx = my;
			else if ( mx <= 1 && my <= 1 && my < mx ) mx = my;
			else if ( mx >= 1 && my < 1 ) mx = my;
			for (int i = 0; i < CadData.Count; i++) {
				MojiCadRecord d = (MojiCadRecord)CadData[i];
				d.Xs -= cX;
				d.Xe -= cX;
				d.Ys -= cY;
				d.Ye -= cY;
				d.Cx -= cX;
				d.Cy -= cY;
				if ( bySet ) {
					d.Xs = d.Xs * mx;
					d.Xe = d.Xe * mx;
					d.Ys = d.Ys * mx;
					d.Ye = d.Ye * mx;
					d.Cx = d.Cx * mx;
					d.Cy = d.Cy * mx;
					d.R = d.R * mx;
				}
				CadData[i] = d;
			}
			cadEriaSet( false );
		}
		//図形データーから正規化用原点を求める
		public void getCadSizeSub( out double xp, out double yp, out double xm, out double ym, System.Collections.ArrayList dat ) {
			xp = -9000000; yp = -9000000;
			xm =  9000000; ym =  9000000;
			double wxp, wyp, wxm, wym, st;
			foreach ( MojiCadRecord d in dat ) {
				if ( d.Patern == 1 ) {
					if ( d.Xs > xp ) xp = d.Xs;
					if ( d.Xs < xm ) xm = d.Xs;
					if ( d.Xe > xp ) xp = d.Xe;
					if ( d.Xe < xm ) xm = d.Xe;
					if ( d.Ys > yp ) yp = d.Ys;
					if ( d.Ys < ym ) ym = d.Ys;
					if ( d.Ye > yp ) yp = d.Ye;
					if ( d.Ye < ym ) ym = d.Ye;
				}else if ( d.Patern == 2 || d.Patern == 3 ) {
					wxp = d.Xs;
					wyp = d.Ys;
					wxm = d.Xe;
					wym = d.Ye;
					st = ClassCall.angleCall_D( d.Xs, d.Ys, d.Cx, d.Cy );
					double sw = ClassCall.kakudo_d( d.Xs, d.Ys, d.Xe, d.Ye, d.Cx, d.Cy );
					// The arc's extent comes from ClassCall.getArcEria, seeded with the two
					// endpoints and given the start angle and sweep measured about the centre.
					// Both returned corners are tested against both the maximum and the minimum,
					// so their order does not matter.
					ClassCall.getArcEria( ref wxp, ref wyp, ref wxm, ref wym, d.Cx, d.Cy, d.R, st, sw );
					if ( wxp > xp ) xp = wxp;
					if ( wxp < xm ) xm = wxp;
					if ( wxm > xp ) xp = wxm;
					if ( wxm < xm ) xm = wxm;
					if ( wyp > yp ) yp = wyp;
					if ( wyp < ym ) ym = wyp;
					if ( wym > yp ) yp = wym;
					if ( wym < ym ) ym = wym;
				}else if ( d.Patern == 4 ) {
					wxp = d.Cx + d.R;
					wyp = d.Cy + d.R;
					wxm = d.Cx - d.R;
					wym = d.Cy - d.R;
					if ( wxp > xp ) xp = wxp;
					if ( wxp < xm ) xm = wxp;
					if ( wxm > xp ) xp = wxm;
					if ( wxm < xm ) xm = wxm;
					if ( wyp > yp ) yp = wyp;
					if ( wyp < ym ) ym = wyp;
					if ( wym > yp ) yp = wym;
					if ( wym < ym ) ym = wym;
				}
			}
		}

		/// <summary>
		/// Cut type 0 shows the frame check box; any other type shows the roughness length and
		/// precision controls instead.
		/// </summary>
		private void comboBoxCutType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( comboBoxCutType.SelectedIndex == 0 ){
				checkBoxWakuChk.Visible = true;
				labelXYPit.Visible = false;
				textBoxXYPit.Visible = false;
				comboBoxSeido.Visible = false;
				labelSeido.Visible = false;
			}else{
				checkBoxWakuChk.Visible = false;
				labelXYPit.Visible = true;
				textBoxXYPit.Visible = true;
				comboBoxSeido.Visible = true;
				labelSeido.Visible = true;
			}
		}

		private void toolStripButtonFit_Click(object sender, System.EventArgs e)
		{
			cadFitSub( true );		//図形をフィットさせる最大エリアに入れる
		}

		private void toolStripButtonCentar_Click(object sender, System.EventArgs e)
		{
			cadFitSub( false );
		}

		private void toolStripButtonAllAdd_Click(object sender, System.EventArgs e)
		{
			cadMarkAllSub();	//cad図線の全登録(初回のみ)
		}

		/// <summary>
		/// Unregisters every segment by zeroing RL and Grp, empties the group list and restarts
		/// group numbering at 0.
		/// </summary>
		private void toolStripButtonAllClear_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < CadData.Count; i++) {
				MojiCadRecord d = (MojiCadRecord)CadData[i];
				d.RL = 0;
				d.Grp = 0;
				CadData[i] = d;
			}
			listBox1.Items.Clear();
			cadView();
			maxID = 0;
		}
		private void toolStripButtonAdd_Click(object sender, System.EventArgs e)
		{
			// Only sets the mode value and prompt; no shape is registered here.
			toolSubFlag = 30;		//cad登録
			labelCadMsg.Text = "加工登録する図形を選択";
		}
		private void toolStripButtonDell_Click(object sender, System.EventArgs e)
		{
			toolSubFlag = 31;		//cad登録解除
			labelCadMsg.Text = "加工登録を解除する図形を選択";
		}

		/// <summary>
		/// Redraws everything first, then draws each segment of the selected group with onePaint2
		/// on top of it.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( listBox1.SelectedIndex < 0 )return;
			cadView();
			string lin = listBox1.SelectedItem.ToString();
			int id = Convert.ToInt32( lin.Substring(2) );
			for (int i = 0; i < CadData.Count; i++) {
				MojiCadRecord dat = (MojiCadRecord)CadData[i];
				if ( dat.Grp == id ) onePaint2( dat );
			}
		}

		private void checkBoxListView_CheckedChanged(object sender, System.EventArgs e)
		{
			listBox1.Visible = checkBoxListView.Checked;
			if ( ! listBox1.Visible ) cadView();
		}

		private void listBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left ) {
				// マウスの左ボタン押下時はドラッグ&ドロップ開始
				DragStartIdx = ((ListBox)sender).IndexFromPoint(new Point(e.X, e.Y));
			} else {
				// それ以外の場合はドラッグ&ドロップ開始位置を無効値にリセット
				DragStartIdx = -1;
			}
		}

		private void listBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DragStartIdx = -1;
		}

		/// <summary>
		/// Moves the dragged item live as the pointer crosses rows, then treats the new row as the
		/// drag start, so one drag can move an item several places. Dragging from 1 to 3 inserts a
		/// copy at 4, selects it and removes index 1, leaving the item at 3. Dragging from 3 to 1
		/// inserts at 1 and removes the shifted original at 4.
		/// </summary>
		private void listBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int idx = ((ListBox)sender).IndexFromPoint(new Point(e.X, e.Y));
			if ( DragStartIdx >= 0 && idx >= 0 && DragStartIdx != idx ) {
				if ( DragStartIdx < idx ) {
					((ListBox)sender).Items.Insert(idx + 1, ((ListBox)sender).Items[DragStartIdx].ToString() );
					((ListBox)sender).SelectedIndex = idx + 1;
					((ListBox)sender).Items.RemoveAt(DragStartIdx);
				} else if ( DragStartIdx > idx ) {
					((ListBox)sender).Items.Insert(idx, ((ListBox)sender).Items[DragStartIdx].ToString() );
					((ListBox)sender).SelectedIndex = idx ;
					((ListBox)sender).Items.RemoveAt(DragStartIdx + 1);
				}
				DragStartIdx = idx;
			}
		}

		private void listBox1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		private void listBox1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			((ListBox)sender).Items.Add(e.Data.GetData(DataFormats.Text, true));
		}

		private void toolStrip2_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// A clicked tool whose Tag is "0" hides the prompt label; any other tag shows it.
			if (e.ClickedItem.Tag.ToString() == "0" ) labelCadMsg.Visible = false;
			else labelCadMsg.Visible = true;
		}

		private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			Draw();
		}

		/// <summary>
		/// Flattens line breaks for one-line display: each '\r' becomes BEL (char 7) and each '\n'
		/// is dropped, so "a\r\nb" becomes "a\ab". Text without '\n' is returned unchanged even if
		/// it contains '\r', and null returns null.
		/// </summary>
		public static string set_rnToa( string Value ){		//Display用2003/08/10
			string sRet = "";
			int pos = -1;		//Replace文字列中の検索開始位置. 見つからなかった場合はnull.
			if ( Value != null ) pos = Value.IndexOf("\n");	//改行コード＝\n
			if (pos < 0) return Value;
			sRet = "";
			for ( int i = 0; i < Value.Length ; i++ ) {
				if (Value[i] != '\n' && Value[i] != '\r'){
					sRet = sRet + Value[i];
				}else{
					if (Value[i] == '\r')sRet = sRet + (char)7;
				}
			}
			return sRet;
		}
		//qDataBase用
		public static string set_aTorn(string str) {
			if (str != null) {
				int pos = str.IndexOf( "\a" );
				if (pos >= 0) {
					string retStr = "";
					for (int i = 0; i < str.Length; i++) {
						if (str[i] == 7)retStr = retStr + "\r\n";
						else retStr = retStr + str[i];
					}
					return retStr;
				}
				return str;
			}
			return str;
		}

		private void comboBoxSeido_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Indexes 0 to 4 set the shared tolerance from 0.001 down to 0.0000001; any other
			// index leaves it unchanged.
			int idx = comboBoxSeido.SelectedIndex;
			if ( idx == 0 ) ClassCall.eps = 0.001f;
			else if ( idx == 1 ) ClassCall.eps = 0.0001f;
			else if ( idx == 2 ) ClassCall.eps = 0.00001f;
			else if ( idx == 3 ) ClassCall.eps = 0.000001f;
			else if ( idx == 4 ) ClassCall.eps = 0.0000001f;
		}

		/// <summary>
		/// Runs on the serial port's own thread, so the received text is handed to Response through
		/// BeginInvoke to touch controls on the UI thread. Read or invoke failures are swallowed.
		/// </summary>
		private void serialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
		{
			try {
				string data = serialPort1.ReadExisting();
				SetTextCallback callback = new SetTextCallback( Response );
				this.BeginInvoke( callback, new object[]{ data } );
			} catch { }
		}
		/// <summary>
		/// Appends the chunk to RecStr and handles each complete ';'-terminated record; an
		/// unterminated tail waits for the next chunk. For chunks "X12.5;Y3" and ".0;", the first
		/// call shows 12.5 and keeps "Y3", and the second completes "Y3.0" and shows 3.0. '|' and
		/// '@' are checked before the first letter, so they win wherever they appear in a record.
		/// </summary>
		private void Response( string data )
		{
			if ( data == null ) return;
			string	rec = "";
			RecStr = RecStr + data;
			while ( RecStr.Length > 0 ) {
				int ret = RecStr.IndexOf(';');
				if ( ret >= 0 ) {
					rec = RecStr.Substring(0, ret);
					RecStr = RecStr.Remove(0, ret + 1);
				} else {
					break;				//受信データー蓄積 ";"正常受信
				}
				// Consecutive ';' produce empty records, which are skipped here before rec[0] is
				// read.
				if ( rec == "" ) continue;		//受信時の制御記号除去
				if ( rec.IndexOf("|") >= 0 ) {
					DC3 = true;		//DC3(送信停止)******************
					DC1 = false;
					labelDC1.Visible = false;
					labelDC3.Visible = true;
				} else if ( rec.IndexOf("@") >= 0 ) {
					DC1 = true;		//DC1(送信開始)******************
					DC3 = false;
					labelDC1.Visible = true;
					labelDC3.Visible = false;
				} else if ( rec[0] == 'E' ) {
					errorSet( rec );	//Error
				} else if ( rec[0] == 'X' ) {
					textBoxPosX.Text = rec.Substring(1);		//X=は除く
				} else if ( rec[0] == 'Y' ) {
					textBoxPosY.Text = rec.Substring(1);		//Y=は除く
				} else {
					textBoxRxData.Text = textBoxRxData.Text + rec + "\r\n";	//受信データー送出
				}
				Application.DoEvents();
			}
		}

	}
}
