using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        private void onTick(object sender, EventArgs e)
        {
        }
    }
}
