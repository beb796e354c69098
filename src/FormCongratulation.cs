/*
 * Builds the closing page in code: a centred message label and a finish button over a stretched
 * background image, in a borderless 730 by 574 window centred on the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomerFirmwareUpdater;

namespace ThresherUltimateCustomerFWU
{
    /// <summary>
    /// The last page: update and pairing are done. Its button closes it, which ends the program.
    /// </summary>
    public class FormCongratulation : Form
    {
        public FormCongratulation()
        {
            Label labelCongratulation = new Label();
            MyButton buttonFinish = new MyButton();
            // The text comes from ResourceStr, so it follows that class's culture-based resource
            // lookup.
            labelCongratulation.Text = ResourceStr.congratulation;
            labelCongratulation.ForeColor = Common.greendarktheme;
            labelCongratulation.BackColor = Color.Transparent;
            labelCongratulation.Font = new Font("Microsoft Sans Serif", 11.25F);
            labelCongratulation.TextAlign = ContentAlignment.MiddleCenter;
            labelCongratulation.Location = new Point(9, 250);
            labelCongratulation.Size = new Size(712, 60);
            buttonFinish.Text = ResourceStr.finish;
            // With EnabledSet, MyButton keeps this text in ForeColor if the button is ever
            // disabled.
            buttonFinish.EnabledSet = true;
            buttonFinish.FlatStyle = FlatStyle.Flat;
            buttonFinish.ForeColor = Color.White;
            buttonFinish.BackColor = Color.Transparent;
            buttonFinish.BackgroundImage = Properties.Resources.button_update_normal;
            buttonFinish.BackgroundImageLayout = ImageLayout.Stretch;
            buttonFinish.Font = new Font("Microsoft Sans Serif", 9.75F);
            buttonFinish.Location = new Point(598, 507);
            buttonFinish.Size = new Size(90, 27);
            buttonFinish.Click += new EventHandler(buttonFinish_Click);
            Controls.Add(labelCongratulation);
            Controls.Add(buttonFinish);
            BackgroundImage = Properties.Resources.updatenari;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(730, 574);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            // ProductName is read from Common.updateInfo, which Main fills through LoadPackage
            // before it builds any page; it is upper-cased for the {0} in the Title pattern.
            Text = string.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper());
        }

        private void buttonFinish_Click(object sender, EventArgs e)
        {
            // Main sets Common.NextPage to Close before it shows this page, and nothing here
            // changes that value, so once ShowDialog returns, Main's loop exits.
            Close();
        }
    }
}
