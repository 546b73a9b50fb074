/*
 * Drives a machine controller over a serial port from a Windows Forms form: it opens and closes
 * the port, pushes setting parameters, streams a loaded program line by line, and mirrors the S, F
 * and G words it sends into the status bar. Every outgoing command goes through serialWriteText,
 * which appends a ';' terminator, pauses briefly and parses the text for the status display. The
 * run loop in buttonRun_Click shares the SerialStop, PauseFlag, DC3 and feedOverride fields with
 * the stop, pause, reset and feed handlers. It spins on Application.DoEvents, so those handlers
 * can change the flags while a run is in progress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Text;
using System.IO.Ports;

namespace LaserDraw {
    public partial class Form1 : System.Windows.Forms.Form {

 //ボタンクリック		****************************************
        private void buttonRun_Click( object sender, System.EventArgs e ) {
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("通信が閉じています");
                return;
            }
            // A red reset button is the latch that resetSet sets after an error; running stays
            // blocked until buttonReset_Click turns it back to silver.
            if (buttonReset.BackColor == Color.Red) {
                MessageBox.Show("リセットボタンを解除して下さい");
                return;
            }
            if (sList.Count <= 0) {
                MessageBox.Show("データが読込まれていません");
                return;
            }

            SerialStop = false;
            PauseFlag = false;
            buttonRun.Enabled = false;
            buttonSTOP.Enabled = true;

			// gf is true inside a block that begins with a line starting with '>' or '<'. While it
			// is set, lines are sent without their first character and are not drawn, and a line
			// starting with '*' ends the block. For example, ">A1", "xB2", "*C3" sends ">", "A1",
			// "B2", then draws and sends "*C3".
			bool gf = false;

            try
            {
                // The first feed value is sent before any program line; later changes go through
                // feedOverride.
                DC1 = false;
                DC3 = true;
				serialWriteText("%"+numericUpDown1.Value);

                for (int i = 0; i < sList.Count; i++)
                {
					// Empty lines are skipped here, which also keeps sList[i][0] below from
					// indexing an empty string.
					if( sList[i]=="" ) continue;
					
					// DC3 is re-armed before each send, so the wait loop below holds until it is
					// cleared again.
					DC3 = true;
                    if( SerialStop ) return;

                    // feedOverride is set by numericUpDown1_ValueChanged; it is sent once before
                    // the next line and then emptied so it is not repeated.
                    if (feedOverride != "") {
                        serialWriteText("%" + feedOverride);
                        feedOverride = "";
                    }

					if( sList[i][0]=='>' && !gf ) {
						serialWriteText(">");
						gf = true;
					} else if( sList[i][0]=='<' && !gf ) {
						serialWriteText("<");
						gf = true;
					} else if( sList[i][0]=='*' ) 
						gf = false;

					if( gf ) {
						serialWriteText(sList[i].Substring(1));
					} else {
						Draw2(i);
						serialWriteText(sList[i]);
					}
			        
                    labelNcSet(i,false);
                    Application.DoEvents();

		            // The loop waits after every line but the last, and pausing keeps it waiting
		            // even after DC3 clears. After the last line the buttons are restored instead
		            // of waiting.
		            if (i < sList.Count-1) {
			            while (DC3 || PauseFlag) {
				            if( SerialStop ) return;
                            System.Windows.Forms.Application.DoEvents();
			            }
		            } else if( i== sList.Count-1) {
                        buttonRun.Enabled = true;
                        buttonPose.Text = "一時停止";
                        buttonSTOP.Enabled = false;
		            }
                }
                
                labelNcSet(sList.Count,false);

            } catch {
                // Any exception in the loop is handled like a user stop, so "!" is sent and the
                // buttons are reset.
                buttonSTOP_Click(sender, e);
                MessageBox.Show("送信でエラーが発生しました");
            } finally {
                // This also runs on the early returns taken when SerialStop is set, so Run is
                // always re-enabled and SerialStop is left true. That makes buttonPose_Click
                // ignore clicks until the next run.
                SerialStop = true;
                PauseFlag = false;
                buttonRun.Enabled = true;
            }
        }

		/// <summary>
		/// Rebuilds the port list from the names the system currently reports; clicking the port
		/// label calls it again to rescan.
		/// </summary>
		private void scanCOMPorts()
		{
			cmbCOMPort.Items.Clear();

			string[] portList = SerialPort.GetPortNames();
		
			foreach ( string portName in portList )
				cmbCOMPort.Items.Add(portName);
		}

		private void labelPort_Click(object sender, System.EventArgs e) {
			scanCOMPorts();
		}

		private void btnOpen_Click(object sender, System.EventArgs e) {
			// The button text doubles as the open/closed state. Opening uses 115200 baud and waits
			// 500 ms before sending "!", the parameters, and "=".
			if( btnOpen.Text=="通信Open" ) {
				try {
					serialPort1.PortName=cmbCOMPort.Text;
					serialPort1.BaudRate=115200;
					serialPort1.Open();
					cmbCOMPort.Enabled=false;

					textBoxRxData.Clear();

					System.Threading.Thread.Sleep(500);

					btnOpen.ForeColor=Color.Red;
					btnOpen.Text="Close";
					panelNcOut.Enabled=true;
					
					//通信開始
					serialWriteText("!");
						
					//パラメーター設定
					setParaData();
						
					serialWriteText("=");
				} catch {
					MessageBox.Show("回線が開けません");
				}
			} else {
				// The controls are switched back before the try, so the form shows the port as
				// closed even if closing throws.
				cmbCOMPort.Enabled=true;
				btnOpen.ForeColor=Color.Black;
				btnOpen.Text="通信Open";

				try {
					// Setting SerialStop first makes a running send loop exit before the port goes
					// away.
					SerialStop = true;
					serialWriteText("!");
					System.Threading.Thread.Sleep(500);

					serialPort1.DiscardInBuffer();
					serialPort1.DiscardOutBuffer();
					serialPort1.Close();
					panelNcOut.Enabled=false;
				} catch {
				}
			}
		}
		
        /// <summary>
        /// Stops the run and latches reset, then appends a readable message for known codes such as
        /// "E2". Unknown codes are appended exactly as received.
        /// </summary>
        private void errorSet ( string cmd ) {

            resetSet();

            string	msg = cmd;
            switch( cmd ) {
            case "E1" :		msg = "Xリミット";	break;
            case "E2" :		msg = "Yリミット";	break;
            case "E20" :	msg = "レーザー分割メモリーオーバー";break;
            case "E31" :	msg = "E31 円弧指令";	break;
            case "E33" :	msg = "E33 円弧指令不一致";	break;
            case "E34" :	msg = "E34 円弧指令不一致";	break;
            case "E35" :	msg = "E35 円弧指令";		break;
            }
            textBoxRxData.Text += msg+"\r\n";
        }

        /// <summary>
        /// Besides stopping and sending "!", this turns the reset button red, which buttonRun_Click
        /// and button_MouseDown check before doing anything.
        /// </summary>
        private void resetSet ( ) {

            SerialStop = true;

            //プロセスにrese送信
            serialWriteText("!");

            buttonReset.BackColor = Color.Red;
            buttonReset.ForeColor = Color.Yellow;
        }

		/// <summary>
		/// Sends each setting as "$n=value" straight from the text boxes without checking them; the
		/// check boxes go as 0 or 1 through Convert.ToByte.
		/// </summary>
		private void setParaData () {
			serialWriteText("$0="+textBoxPPitX.Text);
			serialWriteText("$1="+textBoxPPitY.Text);
			
			serialWriteText("$4="+textBoxMinFeed.Text);				//レーザフィードレート
			serialWriteText("$5="+textBoxMaxFeed.Text);
			serialWriteText("$8="+textBoxAccel.Text);				//加減速設定
			serialWriteText("$10="+textBoxTolerance.Text);
			serialWriteText("$11="+Convert.ToByte(checkBoxOP1.Checked));
			serialWriteText("$12="+Convert.ToByte(checkBoxOP2.Checked));
			serialWriteText("$13="+Convert.ToByte(checkBoxOP3.Checked));
			serialWriteText("$24="+textBoxHomeFeed.Text);				//レーザホームのフィードレート
		}

		private void serialWriteText(string s)
		{
            // Commands are dropped silently while the port is closed, so callers do not need to
            // check it themselves.
            if (!serialPort1.IsOpen) return;

            try {
				serialPort1.Write(s+";");

				// Only the first letter found, in the order S, F, G, updates the status bar. For
				// example, "G01F300" contains F, so the feed shows F300 and the G status is left
				// unchanged.
				s = s.ToUpper();
		
				if( s.IndexOf("S")>=0 ) 
					setSFCode(s,"S");
				else if( s.IndexOf("F")>=0 )
					setSFCode(s,"F"); 
				else if( s.IndexOf("G")>=0 ) 
					setGCode(s);

                // Adds a 2 ms gap between writes; write and parse errors are swallowed.
                System.Threading.Thread.Sleep(2);

            } catch {
            }
		}

		/// <summary>
		/// Collects the digits right after the first occurrence of cmd. For example, "F300.5" gives
		/// "300", so the bar shows "F300". If no digits follow, the status is left as it was.
		/// </summary>
		private void setSFCode( string s, string cmd ) {
			
			int	k = s.IndexOf(cmd);

			string rec="";

			for( int i=k+1; i<s.Length; i++ ) {
				if( s[i] >= '0' && s[i] <= '9' )
					rec += s[i];
				else
					break;
			}

			if( rec!="" ) {
				if( cmd == "S" )
					statusBarRpm.Text = cmd+rec;
				else if( cmd == "F" )
					statusBarFeed.Text = cmd+rec;
			}
		}

		/// <summary>
		/// Each 'G' starts a new number, and its digits are evaluated at the first non-digit or at
		/// the end of the string. G90 and G91 go to the G90 field; otherwise a last digit of 0 to 3
		/// sets the motion field. For example, "G01X5" collects "01" at 'X' and shows "G01", while
		/// "G17" changes nothing.
		/// </summary>
		private void setGCode( string s ) {

			string	cmd = "";
			bool	gf=false;
			bool	endf=false;

			for( int i=0; i<s.Length; i++ ) {
			
				if( gf ) {
					if( s[i]>='0' && s[i]<='9' ) cmd += s[i];
					else endf=true;
				}

				if( gf && ( endf || i+1==s.Length ) ) {
					gf=false;
					endf=false;

					if( cmd=="90" || cmd=="91" ) {
						statusBarG90.Text = "G"+cmd;
					} else {
						switch( cmd[cmd.Length-1] ) {
						case '0' :case '1' :case '2' :case '3' :
							statusBarG00.Text = "G0"+cmd[cmd.Length-1];
							break;
						}
					}
				}

				if( s[i] == 'G' || s[i] == 'g') {
					cmd="";
					gf = true;
				}
			}
		}

		private void textBoxMDI_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Enter sends the uppercased text and clears the box; Handled keeps the key from
			// reaching the text box.
			if( e.KeyChar == '\r' ) {
				serialWriteText(textBoxMDI.Text.ToUpper());
				e.Handled = true;
				textBoxMDI.Text = "";
			}
		}
		
        private void btnClear_Click(object sender, System.EventArgs e) {
			// Clears RecStr along with the visible receive log.
			RecStr = "";
			textBoxRxData.Text = "";
        }

//X,Y　ゼロ点補正ボタン
        private void textBoxPosX_Click(object sender, System.EventArgs e) {
            // Editing is allowed only while no run is active. A black box is display mode: a click
            // saves the text, makes the box editable and gray, and a second click restores the
            // saved text.
            if (!buttonRun.Enabled) return;
			if( textBoxPosX.BackColor==Color.Black ) {
				textBoxPosX.ReadOnly=false;
				tempPosX = textBoxPosX.Text;
				textBoxPosX.BackColor = Color.Gray;
				textBoxPosX.Text="";
			} else {
				textBoxPosX.BackColor = Color.Black;
				textBoxPosX.Text = tempPosX;
				textBoxPosX.ReadOnly=true;
			}
        }

        private void textBoxPosX_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if (!buttonRun.Enabled) return;
			// Enter commits the value as $100 followed by "="; Esc (27) restores the value saved
			// when editing started.
			if( e.KeyChar == '\r' ) {
				textBoxPosX.BackColor = Color.Black;
				textBoxPosX.ReadOnly=true;
				serialWriteText("$100="+textBoxPosX.Text);
				serialWriteText("=");
				e.Handled = true;
			} else if ( e.KeyChar == 27 ) {
				textBoxPosX.BackColor = Color.Black;
				textBoxPosX.Text = tempPosX;
				textBoxPosX.ReadOnly = true;
			}
        }

        private void textBoxPosY_Click(object sender, System.EventArgs e) {
            if (!buttonRun.Enabled) return;
			if( textBoxPosY.BackColor==Color.Black ) {
				textBoxPosY.ReadOnly=false;
				tempPosY = textBoxPosY.Text;
				textBoxPosY.BackColor = Color.Gray;
				textBoxPosY.Text="";
			} else {
				textBoxPosY.BackColor = Color.Black;
				textBoxPosY.Text = tempPosY;
				textBoxPosY.ReadOnly=true;
			}
        }

        private void textBoxPosY_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            // Same edit flow as X, but commits through $101.
            if (!buttonRun.Enabled) return;
			if( e.KeyChar == '\r' ) {
				textBoxPosY.BackColor = Color.Black;
				textBoxPosY.ReadOnly=true;
				serialWriteText("$101="+textBoxPosY.Text);
				serialWriteText("=");
				e.Handled = true;
			} else if ( e.KeyChar == 27 ) {
				textBoxPosY.BackColor = Color.Black;
				textBoxPosY.Text = tempPosY;
				textBoxPosY.ReadOnly = true;
			}
        }

        private void labelX_Click(object sender, System.EventArgs e) {
            // Sets the current X position to zero through the same $100 and "=" sequence.
            if (!buttonRun.Enabled) return;
			serialWriteText("$100=0");
			serialWriteText("=");
        }
        private void labelY_Click(object sender, System.EventArgs e) {
            if (!buttonRun.Enabled) return;
			serialWriteText("$101=0");
			serialWriteText("=");
        }

        private void buttonHX_Click(object sender, System.EventArgs e) {
            if (!buttonRun.Enabled) return;
			// Homing sends $50 with 0 or 1 for X and 2 or 3 for Y, chosen by the direction radio
			// buttons.
			if( radioButtonHomePX.Checked ) 
				serialWriteText("$50=0");
			else 
				serialWriteText("$50=1");
		}
        private void buttonHY_Click(object sender, System.EventArgs e) {
            if (!buttonRun.Enabled) return;
			if( radioButtonHomePY.Checked ) 
				serialWriteText("$50=2");
			else 
				serialWriteText("$50=3");
		}

//ラベルのセット
        private void labelNcSet(int i, bool stFlag) {
            if ((sList.Count <= i + 4) && !stFlag) return;

            if (sList.Count > i) labelNc1.Text = (i + 1).ToString() + " : " + sList[i]; else labelNc1.Text = "";
            if (sList.Count > i + 1) labelNc2.Text = (i + 2).ToString() + " : " + sList[i + 1]; else labelNc2.Text = "";
            if (sList.Count > i + 2) labelNc3.Text = (i + 3).ToString() + " : " + sList[i + 2]; else labelNc3.Text = "";
            if (sList.Count > i + 3) labelNc4.Text = (i + 4).ToString() + " : " + sList[i + 3]; else labelNc4.Text = "";
            if (sList.Count > i + 4) labelNc5.Text = (i + 5).ToString() + " : " + sList[i + 4]; else labelNc5.Text = "";
        }

        //開く		*/	
        private void buttonFileOpne_Click(object sender, System.EventArgs e) {
            if (!buttonRun.Enabled) return;
            System.Windows.Forms.OpenFileDialog	ofd = new System.Windows.Forms.OpenFileDialog();

			string defExt = textBoxKakutyousi.Text;

			// The filter's extension comes from the text box, with an all-files option added as a
			// fallback.
			ofd.Filter = "NCファイル|*."+defExt+"|全てのファイル|*.*"; 

			DialogResult r = ofd.ShowDialog();
			 
			if( r == DialogResult.OK ) {

				ncFileOpen( ofd.FileName );
            
                // The view is set up only when ClassNc parsed some data: the scrollbar is pushed
                // to its maximum of count+1.
                if (ClassNc.ncData.Count > 0) {

                    selectMode = 'C';

                    vScrollBar1.Maximum = ClassNc.ncData.Count + 1;
                    vScrollBar1.Value = vScrollBar1.Maximum;

                    buttonXY_Click(sender, e);
                }
            }
		}
		

		//ファイル読込。改行コードで分解
		private void ncFileOpen( string fName ) {
			try {
				
				// The file is read as Shift-JIS, one line per sList entry. nList is also cleared,
				// and ClassNc then builds its data from sList and returns viewMax.
				StreamReader sr = new StreamReader( fName, System.Text.Encoding.GetEncoding("Shift-JIS") );
				
				sList.Clear();
				nList.Clear();
		
				string	buf;

                while ((buf = sr.ReadLine()) != null) {
                    sList.Add(buf);
                }
				
				sr.Close();
                if (sList.Count > 0) {
					ClassNc	cn = new ClassNc();

					viewMax = cn.setNcDataList(sList);

					labelNcSet( 0 , true);
				}
			} catch {		
				// Lines read before the failure stay in sList.
				MessageBox.Show("ファイルの読込でエラーがありました");
			}
	  }
        private void buttonClose_Click(object sender, System.EventArgs e) {
            if (!buttonRun.Enabled) return;
            sList.Clear();
            nList.Clear();
			labelNc1.Text = "";
			labelNc2.Text = "";
			labelNc3.Text = "";
			labelNc4.Text = "";
			labelNc5.Text = "";

		}

        //一時停止		*/
        private void buttonPose_Click(object sender, System.EventArgs e) {
            // Pausing is ignored unless a run is active. Pausing sends M05 and holds the send loop
            // through PauseFlag; resuming only clears the flag and sends nothing.
            if (SerialStop || !serialPort1.IsOpen) return;
            try {
                if (!PauseFlag) {
                    PauseFlag = true;
                    serialWriteText("M05");
                    buttonPose.Text = "再開";
                }
                else {
                    PauseFlag = false;
                    buttonPose.Text = "一時停止";
                }
            }
            catch {
            }
        }

        //中止		*/
        private void buttonSTOP_Click(object sender, System.EventArgs e) {
            // This acts only while running, so a second click, or the call from the run loop's
            // catch, sends "!" only once.
            if (!SerialStop ) {
                serialWriteText("!");
                PauseFlag = false;
                SerialStop = true;
                buttonRun.Enabled = true;
                buttonPose.Text = "一時停止";
                buttonSTOP.Enabled = false;
            }
        }

        //リセットボタン	*/
        private void buttonReset_Click(object sender, System.EventArgs e) {
            // This clears the error latch if it is set and always stops and sends "!". It also
            // rewinds the line display and the step counter used by button2_Click.
            if (buttonReset.BackColor == Color.Red) {
                buttonReset.BackColor = Color.Silver;
                buttonReset.ForeColor = Color.Black;
				
				panelNcOut.Enabled=true;
            }
            SerialStop = true;
			
			serialWriteText("!");
			labelNcSet( 0 , true);
			pathcount = 0;
		}

		/*	水平移動ボタンマウスダウンアップ	*/
		private void button_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (!buttonRun.Enabled) return;
            if (buttonReset.BackColor == Color.Red) return;

			// The button Tag holds a base number. Ctrl adds 4, and Shift or a right click adds 8,
			// with Ctrl taking precedence; for example, Tag 2 with Shift sends "{10". MouseUp
			// sends "}".
			int i = Convert.ToInt16(Convert.ToString(((System.Windows.Forms.Button)sender).Tag));

			if ( (System.Windows.Forms.Control.ModifierKeys & Keys.Control) ==  Keys.Control) {
				i += 4;
			}else if ( (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) ==  Keys.Shift || e.Button == MouseButtons.Right) {
				i += 8;
			}

			serialWriteText("{"+i.ToString());
		}

		private void button_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (!buttonRun.Enabled) return;
            if (buttonReset.BackColor == Color.Red) return;
			serialWriteText("}");
		}

		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e) {
			// The new value is picked up by the run loop before its next line.
			feedOverride = Convert.ToString(numericUpDown1.Value);
			buttonSTOP.Focus();
		}

        private void checkBoxPro_CheckedChanged(object sender, System.EventArgs e) {
			panelAdress.Visible = !checkBoxPro.Checked;
		}


		private void buttonLaserSet_Click(object sender, System.EventArgs e) {
			// Places the settings box just to the left of the tab control, aligned with its top.
			groupBoxSerialSet.Top = tabControl1.Top;
			groupBoxSerialSet.Left = tabControl1.Left - groupBoxSerialSet.Width;

			groupBoxSerialSet.Visible = true;
			
			groupBoxSerialSet.BringToFront();
		}

		private void buttonSetClose_Click(object sender, System.EventArgs e) {
			if( serialPort1.IsOpen ) {
				// Closing the settings box resends every parameter after "!" whenever the port is
				// open.
				serialWriteText("!");
				setParaData();
			}
			groupBoxSerialSet.Visible = false;
		}

		private void button2_Click(object sender, System.EventArgs e) {
            // Single step: sends the line at pathcount and advances it. Unlike a run, it does not
            // skip empty lines or treat '>' and '<' blocks specially.
            if (pathcount < sList.Count) {
                serialWriteText(sList[pathcount++]);
                labelNcSet(pathcount - 1, false);
            }
		}

        private void toolStripButton1_Click(object sender, System.EventArgs e) {
			// These handlers only set toolSubFlag and the hint text; the flag is acted on
			// elsewhere.
			toolSubFlag = 32;
			labelCadMsg.Text = "マウスダウンで移動 +[Shift]=水平　+[Ctrl]=垂直、離して確定";
        }


        private void toolStripButton2_Click(object sender, System.EventArgs e) {
			toolSubFlag = 1;
			labelCadMsg.Text = "図形を選択→ドラッグ＆ドロップで移動 +[Shift]=水平　+[Ctrl]=垂直";
        }



		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Releases the designer-created components before the base form cleans up.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
    }
}
