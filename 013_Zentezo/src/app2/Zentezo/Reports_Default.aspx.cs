/*
 * Serves one Crystal Reports document per request. The numeric "rpt" query-string value picks an
 * .rpt file beside the page, and the rest of the query string supplies its parameter values, along
 * with the session's "uid" in many branches. Control runs from Page_Init through one switch
 * branch. That branch loads the file into the rd field, passes it to UpdConnectionInfo, which
 * points every table of the report and its subreports at the server and account read from app
 * settings, refreshes it and then sets parameters. Page_Init ends by handing rd to
 * CrystalReportViewer1, and Page_Unload closes and disposes both once the response is rendered.
 */
namespace ASP {
    
    
    /// <summary>
    /// Implementing IRequiresSessionState makes ASP.NET load session state for this page, and the
    /// Session["uid"] reads in Page_Init depend on it. ASP.NET creates a new page instance for each
    /// request, so the rd field and the viewer belong to a single request and are never shared
    /// between users or calls.
    /// </summary>
    public class Reports_Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// Created empty with the page and filled only when a switch branch in Page_Init calls Load
        /// on it. If the rpt value matches no case, or an inner p6 switch matches nothing, rd stays
        /// unloaded but is still assigned to the viewer. Page_Unload closes and disposes it, so
        /// nothing may use it after unload.
        /// </summary>
        private CrystalDecisions.CrystalReports.Engine.ReportDocument rd = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
        
        /// <summary>
        /// Declared by the page markup. Page_Init sets its ReportSource to rd, and Page_Unload
        /// disposes it after rd has been closed and disposed.
        /// </summary>
        protected CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
        
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Casts Context.Profile to DefaultProfile on every access, with no caching. The cast
        /// throws InvalidCastException if the configured profile object is some other type, and
        /// yields null if Context.Profile is null. No code in this class reads the property.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returns the HttpApplication serving the current request straight from Context on each
        /// access. No code in this class reads it.
        /// </summary>
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }
        
        /// <summary>
        /// All report selection and parameter binding happen here rather than in Page_Load, so the
        /// viewer already has a fully parameterised source before the later page stages in which it
        /// renders. Branches that read Session["uid"] throw NullReferenceException when the session
        /// holds no "uid" entry, because ToString is called on null. Every other value is the raw
        /// query-string text, passed on without parsing or trimming, so date, number and code
        /// formats are whatever the caller sent.
        /// </summary>
        protected void Page_Init(object sender, System.EventArgs e) {
            this.Title = "Report Details";
            // The rpt key is required and must be an integer. A missing key makes int.Parse throw
            // ArgumentNullException, and text such as "abc", "1.5" or a value beyond Int32 range
            // throws FormatException or OverflowException. In each of those cases nothing below
            // runs and no report is loaded.
            int repNum = int.Parse(Request.QueryString["rpt"]);
            // Each branch follows the same order. It loads the .rpt path from Server.MapPath,
            // resolved relative to this page's folder. It reassigns rd from UpdConnectionInfo,
            // which returns the same object with every table's logon set and already refreshed. It
            // refreshes again, then sets parameters. Parameters come last because a refresh resets
            // parameter values, so moving a SetParameterValue above either refresh would lose the
            // value. Case labels are not in numeric order, and order has no effect on which branch
            // runs. The compiler rejects a duplicate label, so a new report needs an unused
            // number.
            switch (repNum) {
                // Query keys map out of order: p1 to P_RC_CODE, p2 to P_RE_CODE, p3 to the
                // from-date and p7 to the to-date, then p4, p5, p6 and p8 to the remaining four.
                // For ?rpt=1&p1=A&p2=B&p3=D1&p4=T&p5=C&p6=E&p7=D2&p8=M, P_To_RECON_DATE gets D2
                // and p_match_result gets M. A key left out of the URL is passed as null. Case
                // 1015 uses this exact mapping against another file.
                case 1:
                    this.rd.Load(this.Server.MapPath("RptNonMatchRecon.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("P_RC_CODE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_RE_CODE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_From_RECON_DATE", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_To_RECON_DATE", Request.QueryString["p7"]);
                    this.rd.SetParameterValue("p_tran_type", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_channel", Request.QueryString["p5"]);
                    this.rd.SetParameterValue("p_event", Request.QueryString["p6"]);
                    this.rd.SetParameterValue("p_match_result", Request.QueryString["p8"]);
                    break;
                // Same mapping as case 1 without p8 and p_match_result, loaded from a different
                // file; case 1016 repeats this branch for another file.
                case 2:
                    this.rd.Load(this.Server.MapPath("RptNonMatchTran.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("P_RC_CODE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_RE_CODE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_From_RECON_DATE", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_To_RECON_DATE", Request.QueryString["p7"]);
                    this.rd.SetParameterValue("p_tran_type", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_channel", Request.QueryString["p5"]);
                    this.rd.SetParameterValue("p_event", Request.QueryString["p6"]);
                    break;
                // Two query values plus the session user id. p1 feeds p_repl_date and p2 feeds
                // p_record_status. Cases 4 and 6 are the single-value form of the same pattern,
                // with p1 as the only query input.
                case 3:
                    this.rd.Load(this.Server.MapPath("RptATMSumViewer.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_repl_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_record_status", Request.QueryString["p2"]);
                    break;
                case 4:
                    this.rd.Load(this.Server.MapPath("RptEJLoadingSum.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_run_date", Request.QueryString["p1"]);
                    break;
                // Eight query keys, p1 through p8, map in order onto the eight filter parameters
                // after the session user id. A filter the caller leaves out of the URL reaches the
                // report as null, not as an empty string.
                case 5:
                    this.rd.Load(this.Server.MapPath("RptClaims.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_atm_num", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_on_us", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_auto_app", Request.QueryString["p5"]);
                    this.rd.SetParameterValue("p_app_status", Request.QueryString["p6"]);
                    this.rd.SetParameterValue("p_post_status", Request.QueryString["p7"]);
                    this.rd.SetParameterValue("p_decl_status", Request.QueryString["p8"]);
                    break;
                case 6:
                    this.rd.Load(this.Server.MapPath("RptATMnonEDC.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_load_date", Request.QueryString["p1"]);
                    break;
                // P_RE_CODE is the fixed string "1" rather than a query value, so the caller
                // supplies only p1 and p2. p2 goes to P_RECON_DATE, a single date, where cases 1
                // and 2 take a from/to pair.
                case 7:
                    this.rd.Load(this.Server.MapPath("RptNonMatchBANCS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("P_RC_CODE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_RE_CODE", "1");
                    this.rd.SetParameterValue("P_RECON_DATE", Request.QueryString["p2"]);
                    break;
                // This branch sets no user-id parameter, and neither do cases 9, 12, 13, 14, 15
                // and 17. Everything those reports receive comes from the query string, so a
                // missing session uid does not stop them.
                case 8:
                    this.rd.Load(this.Server.MapPath("RptCashReconDetail.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_tran_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_dest", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_record_type", Request.QueryString["p4"]);
                    break;
                case 9:
                    this.rd.Load(this.Server.MapPath("RptReplClaims.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_tran_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p2"]);
                    break;
                // Cases 10, 11 and 1111 set the same two parameters, p1 as p_repl_date and the
                // session uid as p_current_uid, and differ only in the file loaded. These three
                // set the date before the user id, unlike most branches. The order of
                // SetParameterValue calls after the refresh does not change the result.
                case 10:
                    this.rd.Load(this.Server.MapPath("RptATMCashDispRecon.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_repl_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    break;
                case 11:
                    this.rd.Load(this.Server.MapPath("RptATMCashDepositRecon.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_repl_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    break;
                // 1111 sits between 11 and 12 in the source, but matching is by value, so a
                // request with rpt=1111 reaches this branch regardless of where the case appears.
                case 1111:
                    this.rd.Load(this.Server.MapPath("RptATMCashRecycleRecon.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_repl_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    break;
                // Three query values in key order, with no user id. p1 is passed to p_date as
                // text, so the date format is whatever the caller put in the URL.
                case 12:
                    this.rd.Load(this.Server.MapPath("RptOperationReport.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_job_name", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_response", Request.QueryString["p3"]);
                    break;
                case 13:
                    this.rd.Load(this.Server.MapPath("RptTerminalBalance.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_atm_type", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_repl_date", Request.QueryString["p2"]);
                    break;
                case 14:
                    this.rd.Load(this.Server.MapPath("RptATMPOSsettlemnt.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_settl_date", Request.QueryString["p1"]);
                    break;
                // p1 feeds p_event, p2 the date and p3 the time, with the date and time passed as
                // separate strings rather than combined here.
                case 15:
                    this.rd.Load(this.Server.MapPath("RptNonMatchtranLedger.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_event", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_tran_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_tran_time", Request.QueryString["p3"]);
                    break;
                // Reads the session uid first, then p1 as p_repl_date and p2 as p_record_type, the
                // same pair of keys case 8 uses for p_tran_date and p_term_id.
                case 16:
                    this.rd.Load(this.Server.MapPath("RptCashReconExt.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_repl_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_record_type", Request.QueryString["p2"]);
                    break;
                // p3 is handed to p_sama_settl_amt as the raw string. No numeric parsing happens
                // here, so an amount such as "1,000.50" reaches the report exactly as typed.
                case 17:
                    this.rd.Load(this.Server.MapPath("RptEventReport.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_re_code", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_recon_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_sama_settl_amt", Request.QueryString["p3"]);
                    break;
                // Only p2 is read, into p_pts_code; p1 is never used by this branch, so callers
                // can send any p1 or none.
                case 100:
                    this.rd.Load(this.Server.MapPath("RptPOS_ServiceSettlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_pts_code", Request.QueryString["p2"]);
                    break;
                // Query keys start at p2 here as well. p2, p3 and p4 become terminal id, date and
                // time, and the user id comes from the session.
                case 101:
                    this.rd.Load(this.Server.MapPath("RptPOS_TerminalSettlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_time", Request.QueryString["p4"]);
                    break;
                // Parameter names use a c_ prefix, and the first two keys are swapped: p1 feeds
                // c_merchant and p2 feeds c_date, after which p3, p4 and p5 follow in order.
                case 102:
                    this.rd.Load(this.Server.MapPath("RptPaySlip.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("c_current_uid", Session["uid"].ToString());
                    this.rd.SetParameterValue("c_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("c_merchant", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("c_claim_id", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("c_attention", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("c_acct_no", Request.QueryString["p5"]);
                    break;
                // Report id and date come from p1 and p2. p3 selects a vendor only when it has
                // text. Case 104 applies the same rules to a different file.
                case 103:
                    this.rd.Load(this.Server.MapPath("RptVendorListInstall.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_report_id", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    // An empty p3, as in ?p3=, sends null to p_vendor, and any nonempty text is
                    // passed through. Leaving p3 out of the URL entirely makes
                    // Request.QueryString["p3"] null, so the Length check throws
                    // NullReferenceException before either branch runs. Callers therefore always
                    // send the key, empty or not.
                    if ((Request.QueryString["p3"].Length > 0)) {
                        this.rd.SetParameterValue("p_vendor", Request.QueryString["p3"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_vendor", null);
                    }
                    break;
                // Same parameters and the same empty-p3-to-null rule as case 103, with a different
                // file, so a missing p3 key throws here in the same way.
                case 104:
                    this.rd.Load(this.Server.MapPath("RptVendorListCancel.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_report_id", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    if ((Request.QueryString["p3"].Length > 0)) {
                        this.rd.SetParameterValue("p_vendor", Request.QueryString["p3"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_vendor", null);
                    }
                    break;
                // Cases 105 through 109 each take one code from p1 into a single parameter and set
                // no user id; only the parameter name and the loaded file differ.
                case 105:
                    this.rd.Load(this.Server.MapPath("RptPOS_HistoryGeneral.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_client_number", Request.QueryString["p1"]);
                    break;
                case 106:
                    this.rd.Load(this.Server.MapPath("RptPOS_HistoryAddress.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_ma_code", Request.QueryString["p1"]);
                    break;
                case 107:
                    this.rd.Load(this.Server.MapPath("RptPOS_HistoryServices.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_as_code", Request.QueryString["p1"]);
                    break;
                case 108:
                    this.rd.Load(this.Server.MapPath("RptPOS_HistoryTerminal.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_dvl_code", Request.QueryString["p1"]);
                    break;
                case 109:
                    this.rd.Load(this.Server.MapPath("RptPOS_HistoryAccount.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_client_no", Request.QueryString["p1"]);
                    break;
                // Cases 201 and 203 use the same mapping: p1 from-date, p2 terminal id, p3
                // to-date, so the terminal id sits between the two dates in key order. Case 202
                // keeps p2 as terminal id but reads p1 and p3 as a single date and a time.
                case 201:
                    this.rd.Load(this.Server.MapPath("RptPOS1.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_frm_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"]);
                    break;
                case 202:
                    this.rd.Load(this.Server.MapPath("RptPOS2.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_time", Request.QueryString["p3"]);
                    break;
                case 203:
                    this.rd.Load(this.Server.MapPath("RptPOS3.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_frm_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"]);
                    break;
                // Cases 204, 205 and 206 send the session uid under the name p_current_id, not
                // p_current_uid. p2 is again the terminal id, between the date in p1 and the time
                // in p3.
                case 204:
                    this.rd.Load(this.Server.MapPath("RptPOS4.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_id", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_mer_recon_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_mer_recon_time", Request.QueryString["p3"]);
                    break;
                // Query keys start at p2 and run to p10; p1 is never read. Of these, only p8 is
                // checked before use.
                case 205:
                    this.rd.Load(this.Server.MapPath("RptPOS_Claims.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_id", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_claim_channel", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_claim_status", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p5"]);
                    this.rd.SetParameterValue("p_product", Request.QueryString["p6"]);
                    this.rd.SetParameterValue("P_on_of", Request.QueryString["p7"]);
                    // An empty p8 is passed on as the empty string "", not null as in cases 103
                    // and 210. A missing p8 key makes the Length check throw
                    // NullReferenceException.
                    if ((Request.QueryString["p8"].Length > 0)) {
                        this.rd.SetParameterValue("p_claim_type", Request.QueryString["p8"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_claim_type", "");
                    }
                    this.rd.SetParameterValue("p_channel", Request.QueryString["p9"]);
                    this.rd.SetParameterValue("p_status", Request.QueryString["p10"]);
                    break;
                // p1 to p4 map in order onto event, status and a from/to date pair, after the
                // session user id.
                case 206:
                    this.rd.Load(this.Server.MapPath("RptPOS_SamaClaims.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_id", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_event", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_sama_status", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p4"]);
                    break;
                // p3 is sent to p_user_id from the query string, so the user filter here is chosen
                // by the caller and is independent of the session uid.
                case 207:
                    this.rd.Load(this.Server.MapPath("RptPOS_DailyProc.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_ch_type", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_proc_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_user_id", Request.QueryString["p3"]);
                    break;
                // Cases 208 and 209 both take a from/to date range from p1 and p2 and a status
                // from p3, with different parameter names for the status and different files.
                case 208:
                    this.rd.Load(this.Server.MapPath("RptPOS_Merchants.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_mer_reg_status", Request.QueryString["p3"]);
                    break;
                case 209:
                    this.rd.Load(this.Server.MapPath("RptPOS_Terminals.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_status", Request.QueryString["p3"]);
                    break;
                // p2 is the optional one here: an empty p2 sends null to p_client_no, and a
                // missing p2 key throws at the Length check. p1, p3 and p4 pass straight through.
                case 210:
                    this.rd.Load(this.Server.MapPath("RptPOS_TerminalsHistory.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p1"]);
                    if ((Request.QueryString["p2"].Length > 0)) {
                        this.rd.SetParameterValue("p_client_no", Request.QueryString["p2"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_client_no", null);
                    }
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p4"]);
                    break;
                // p1 to p3 map in order. p3 feeds p_fin_flg as text, the same parameter name case
                // 500 fills from the finflag key.
                case 211:
                    this.rd.Load(this.Server.MapPath("RptPOS_SPAN_Settle.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_re_code", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_settle_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_fin_flg", Request.QueryString["p3"]);
                    break;
                // An empty p1 sends null to p_client_no, and a missing p1 key throws at the Length
                // check. p2 is passed unchecked.
                case 212:
                    this.rd.Load(this.Server.MapPath("RptPOS_Term_Settl_Status.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    if ((Request.QueryString["p1"].Length > 0)) {
                        this.rd.SetParameterValue("p_client_no", Request.QueryString["p1"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_client_no", null);
                    }
                    this.rd.SetParameterValue("p_settle_date", Request.QueryString["p2"]);
                    break;
                // Both keys are optional independently, but both must be present.
                // ?rpt=213&p1=&p2=X sends a null client number and the date X, and
                // ?rpt=213&p1=C&p2= sends C and a null date. Omitting either key throws at its
                // Length check. Case 217 applies the same two rules to a file whose name contains
                // a space, which MapPath keeps as part of the path.
                case 213:
                    this.rd.Load(this.Server.MapPath("RptPOS_SamaPendingMerchants.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    if ((Request.QueryString["p1"].Length > 0)) {
                        this.rd.SetParameterValue("p_client_no", Request.QueryString["p1"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_client_no", null);
                    }
                    if ((Request.QueryString["p2"].Length > 0)) {
                        this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_date", null);
                    }
                    break;
                case 214:
                    this.rd.Load(this.Server.MapPath("RptPOS_PostedClaimGLs.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_acct_no", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"]);
                    break;
                // Keys are swapped relative to parameter order: p2 feeds p_client_num and p1 feeds
                // p_date, even though p_client_num is set first.
                case 215:
                    this.rd.Load(this.Server.MapPath("RptPOS_SettlementGLS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_client_num", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p1"]);
                    break;
                // Five query values in key order, p1 as p_user_id then two dates and two times,
                // with no session user id.
                case 216:
                    this.rd.Load(this.Server.MapPath("Rptproducitivityreport.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_user_id", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_from_time", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_to_time", Request.QueryString["p5"]);
                    break;
                case 217:
                    this.rd.Load(this.Server.MapPath("RptPOSModified Merchant.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    if ((Request.QueryString["p1"].Length > 0)) {
                        this.rd.SetParameterValue("p_client_no", Request.QueryString["p1"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_client_no", null);
                    }
                    if ((Request.QueryString["p2"].Length > 0)) {
                        this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_date", null);
                    }
                    break;
                // Sets no parameters at all. The report is loaded, has its logons applied and is
                // refreshed, then goes to the viewer as it is.
                case 218:
                    this.rd.Load(this.Server.MapPath("RptPOS_RentalFees.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    break;
                // The check is != "" rather than a Length test, which changes the missing-key
                // case. With no p4 key the value is null, null != "" is true, and the first branch
                // passes that null to p_type, so the result matches an empty p4 and nothing
                // throws. p1 goes to the parameter named p_FromData as it stands. Cases 220 and
                // 221 repeat this logic with other files.
                case 219:
                    this.rd.Load(this.Server.MapPath("RptPOS_CPSClaims_CR.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_FromData", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_ToDate", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_product", Request.QueryString["p3"]);
                    if ((Request.QueryString["p4"] != "")) {
                        this.rd.SetParameterValue("p_type", Request.QueryString["p4"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_type", null);
                    }
                    break;
                case 220:
                    this.rd.Load(this.Server.MapPath("RptPOS_CPSClaimsR_CR.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_FromData", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_ToDate", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_product", Request.QueryString["p3"]);
                    if ((Request.QueryString["p4"] != "")) {
                        this.rd.SetParameterValue("p_type", Request.QueryString["p4"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_type", null);
                    }
                    break;
                case 221:
                    this.rd.Load(this.Server.MapPath("RptPOS_CPSClaimsPending_CR.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_FromData", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_ToDate", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_product", Request.QueryString["p3"]);
                    if ((Request.QueryString["p4"] != "")) {
                        this.rd.SetParameterValue("p_type", Request.QueryString["p4"]);
                    }
                    else {
                        this.rd.SetParameterValue("p_type", null);
                    }
                    break;
                // p1 feeds p_settl_date and the session uid follows; both are set only after the
                // second refresh, like every other branch.
                case 222:
                    this.rd.Load(this.Server.MapPath("RptDailySettl.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_settl_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    break;
                // P_JARD_ID is set twice from the same p1. The two-argument call sets it on the
                // main report, and the three-argument overload sets it on the subreport named
                // "CapturedReports.rpt". Dropping the second call would leave the subreport's copy
                // of the parameter unset. The session uid is set on the main report only.
                case 223:
                    this.rd.Load(this.Server.MapPath("AtmJard.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_JARD_ID", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_JARD_ID", Request.QueryString["p1"], "CapturedReports.rpt");
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    break;
                // Keys p1 to p3 map in order to channel, event and date, and the session uid goes
                // to a parameter named P_UID rather than the P_CURRENT_UID most branches use.
                case 1041:
                    this.rd.Load(this.Server.MapPath("ContraMatchedTrans.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CHANNEL", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_EVENT", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_TRAN_DATE", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_UID", Session["uid"].ToString());
                    break;
                // Date, two times and event id come from p1 to p4, and the user id comes from the
                // session.
                case 1044:
                    this.rd.Load(this.Server.MapPath("SamaCoreBankingSettl.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_tran_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_from_time", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_time", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_event_id", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    break;
                // Cases 1045 and 1046 differ only in file and in the fixed P_PRODUCT, "1" for the
                // ATM file and "2" for the POS file. Because the product is a literal, a caller
                // cannot switch it through the URL.
                case 1045:
                    this.rd.Load(this.Server.MapPath("Claims_NoAction_ATM.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_FROM_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_TO_DATE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_PRODUCT", "1");
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    break;
                case 1046:
                    this.rd.Load(this.Server.MapPath("Claims_NoAction_POS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_FROM_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_TO_DATE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_PRODUCT", "2");
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    break;
                // Cases 1047 and 1048 follow the same "1"/"2" product pattern. Here P_CURRENT_UID
                // is read from query key p4 rather than from the session, and p1 supplies
                // P_ACCOUNT_NO ahead of the p2/p3 date range.
                case 1047:
                    this.rd.Load(this.Server.MapPath("Claims_DebitedToAccount_ATM.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_ACCOUNT_NO", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FROM_DATE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_TO_DATE", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_PRODUCT", "1");
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p4"]);
                    break;
                case 1048:
                    this.rd.Load(this.Server.MapPath("Claims_DebitedToAccount_POS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_ACCOUNT_NO", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FROM_DATE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_TO_DATE", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_PRODUCT", "2");
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p4"]);
                    break;
                // Uses named query keys instead of p1, p2 and so on. terminal, card, rrn, chan,
                // serv, finflag, the dateF/dateT and timeF/timeT pairs, chb24, the four perF/perT
                // period values, servname and typename each map to one parameter. Any key left out
                // arrives as null, so every filter is optional from this page's side. Only the
                // user id comes from the session.
                case 500:
                    this.rd.Load(this.Server.MapPath("RptPOSTranSearch.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["terminal"]);
                    this.rd.SetParameterValue("p_card_no", Request.QueryString["card"]);
                    this.rd.SetParameterValue("p_rrn", Request.QueryString["rrn"]);
                    this.rd.SetParameterValue("p_rc_code", Request.QueryString["chan"]);
                    this.rd.SetParameterValue("p_srv_code", Request.QueryString["serv"]);
                    this.rd.SetParameterValue("p_fin_flg", Request.QueryString["finflag"]);
                    this.rd.SetParameterValue("p_tran_date_from", Request.QueryString["dateF"]);
                    this.rd.SetParameterValue("p_tran_date_to", Request.QueryString["dateT"]);
                    this.rd.SetParameterValue("p_tran_time_from", Request.QueryString["timeF"]);
                    this.rd.SetParameterValue("p_tran_time_to", Request.QueryString["timeT"]);
                    this.rd.SetParameterValue("p_ch_b24", Request.QueryString["chb24"]);
                    this.rd.SetParameterValue("p_current_uid", Session["uid"].ToString());
                    this.rd.SetParameterValue("p_from_period_date", Request.QueryString["perFdate"]);
                    this.rd.SetParameterValue("p_to_period_date", Request.QueryString["perTdate"]);
                    this.rd.SetParameterValue("p_from_period_time", Request.QueryString["perFtime"]);
                    this.rd.SetParameterValue("p_to_period_time", Request.QueryString["perTtime"]);
                    this.rd.SetParameterValue("p_service_name", Request.QueryString["servname"]);
                    this.rd.SetParameterValue("p_type_name", Request.QueryString["typename"]);
                    break;
                // Key order is reversed against parameter order: p3 is the user id, p2 the service
                // code and p1 the settlement date.
                case 501:
                    this.rd.Load(this.Server.MapPath("POSDailyTranasctionsReport.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_SRV_CODE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_SETTL_DATE", Request.QueryString["p1"]);
                    break;
                // The same p1 and p2 go to the main report and again, under the same names, to the
                // subreport sub_GL_Transactions_details through the three-argument overload. A
                // change to one pair needs the same change to the other or the two will disagree.
                case 503:
                    this.rd.Load(this.Server.MapPath("GL_POSTING_DETAILS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_CHANNEL_TYPE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"], "sub_GL_Transactions_details");
                    this.rd.SetParameterValue("P_CHANNEL_TYPE", Request.QueryString["p2"], "sub_GL_Transactions_details");
                    break;
                // Cases 504 and 505 take the user id from p1, not from the session, followed by a
                // status date in p2 and an ATM id in p3.
                case 504:
                    this.rd.Load(this.Server.MapPath("Deposit_W3_Statuses.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_STATUS_DATE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_ATM_ID", Request.QueryString["p3"]);
                    break;
                case 505:
                    this.rd.Load(this.Server.MapPath("Deposit_RETRACT_Statuses.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_STATUS_DATE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_ATM_ID", Request.QueryString["p3"]);
                    break;
                // Query keys carry the parameter names themselves, so ?c_claim_id=X sets
                // c_claim_id to X. c_current_uid also comes from the query, not the session. Page
                // size and page number are passed as strings without range checks. Case 507
                // repeats all 23 settings against the POS file, so adding a filter means editing
                // both branches.
                case 506:
                    this.rd.Load(this.Server.MapPath("Claims_Search_ATM.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("c_current_uid", Request.QueryString["c_current_uid"]);
                    this.rd.SetParameterValue("c_claim_id", Request.QueryString["c_claim_id"]);
                    this.rd.SetParameterValue("c_card_number", Request.QueryString["c_card_number"]);
                    this.rd.SetParameterValue("c_rrn", Request.QueryString["c_rrn"]);
                    this.rd.SetParameterValue("c_tran_date", Request.QueryString["c_tran_date"]);
                    this.rd.SetParameterValue("c_product", Request.QueryString["c_product"]);
                    this.rd.SetParameterValue("c_client_number", Request.QueryString["c_client_number"]);
                    this.rd.SetParameterValue("c_retailer_id", Request.QueryString["c_retailer_id"]);
                    this.rd.SetParameterValue("c_term_id", Request.QueryString["c_term_id"]);
                    this.rd.SetParameterValue("c_claim_status", Request.QueryString["c_claim_status"]);
                    this.rd.SetParameterValue("p_atm_num", Request.QueryString["p_atm_num"]);
                    this.rd.SetParameterValue("p_onus", Request.QueryString["p_onus"]);
                    this.rd.SetParameterValue("p_mer_ch", Request.QueryString["p_mer_ch"]);
                    this.rd.SetParameterValue("p_org_claim_id", Request.QueryString["p_org_claim_id"]);
                    this.rd.SetParameterValue("p_EventId", Request.QueryString["p_EventId"]);
                    this.rd.SetParameterValue("p_claim_action_status", Request.QueryString["p_claim_action_status"]);
                    this.rd.SetParameterValue("p_atmType", Request.QueryString["p_atmType"]);
                    this.rd.SetParameterValue("p_sama_from_date", Request.QueryString["p_sama_from_date"]);
                    this.rd.SetParameterValue("p_sama_to_date", Request.QueryString["p_sama_to_date"]);
                    this.rd.SetParameterValue("p_sama_claim_type", Request.QueryString["p_sama_claim_type"]);
                    this.rd.SetParameterValue("p_page_size", Request.QueryString["p_page_size"]);
                    this.rd.SetParameterValue("p_page_num", Request.QueryString["p_page_num"]);
                    this.rd.SetParameterValue("p_lang", Request.QueryString["p_lang"]);
                    break;
                case 507:
                    this.rd.Load(this.Server.MapPath("Claims_Search_POS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("c_current_uid", Request.QueryString["c_current_uid"]);
                    this.rd.SetParameterValue("c_claim_id", Request.QueryString["c_claim_id"]);
                    this.rd.SetParameterValue("c_card_number", Request.QueryString["c_card_number"]);
                    this.rd.SetParameterValue("c_rrn", Request.QueryString["c_rrn"]);
                    this.rd.SetParameterValue("c_tran_date", Request.QueryString["c_tran_date"]);
                    this.rd.SetParameterValue("c_product", Request.QueryString["c_product"]);
                    this.rd.SetParameterValue("c_client_number", Request.QueryString["c_client_number"]);
                    this.rd.SetParameterValue("c_retailer_id", Request.QueryString["c_retailer_id"]);
                    this.rd.SetParameterValue("c_term_id", Request.QueryString["c_term_id"]);
                    this.rd.SetParameterValue("c_claim_status", Request.QueryString["c_claim_status"]);
                    this.rd.SetParameterValue("p_atm_num", Request.QueryString["p_atm_num"]);
                    this.rd.SetParameterValue("p_onus", Request.QueryString["p_onus"]);
                    this.rd.SetParameterValue("p_mer_ch", Request.QueryString["p_mer_ch"]);
                    this.rd.SetParameterValue("p_org_claim_id", Request.QueryString["p_org_claim_id"]);
                    this.rd.SetParameterValue("p_EventId", Request.QueryString["p_EventId"]);
                    this.rd.SetParameterValue("p_claim_action_status", Request.QueryString["p_claim_action_status"]);
                    this.rd.SetParameterValue("p_atmType", Request.QueryString["p_atmType"]);
                    this.rd.SetParameterValue("p_sama_from_date", Request.QueryString["p_sama_from_date"]);
                    this.rd.SetParameterValue("p_sama_to_date", Request.QueryString["p_sama_to_date"]);
                    this.rd.SetParameterValue("p_sama_claim_type", Request.QueryString["p_sama_claim_type"]);
                    this.rd.SetParameterValue("p_page_size", Request.QueryString["p_page_size"]);
                    this.rd.SetParameterValue("p_page_num", Request.QueryString["p_page_num"]);
                    this.rd.SetParameterValue("p_lang", Request.QueryString["p_lang"]);
                    break;
                // p1 and p2 give a from/to date range, then p3 a status and p4 a type, each in key
                // order.
                case 508:
                    this.rd.Load(this.Server.MapPath("Claims_By_status_report.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_FROM_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_TO_DATE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_status", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_type", Request.QueryString["p4"]);
                    break;
                // Four query values feed many parameters. p1 becomes every date parameter
                // (P_FINACLE_DATE, P_VALUE_DATE, P_SETTL_DATE, P_ISS_SETTL_DATE), p2 every event
                // parameter (P_EVENT_ID, P_EVENT_TYPE, P_EVENT_CODE), and p3 and p4 the two
                // formatted date strings. The three-argument calls push p1 and p2 into each named
                // subreport under the names that subreport declares. A subreport added to the file
                // needs its own pair of calls here, or its parameters stay unset.
                case 509:
                    this.rd.Load(this.Server.MapPath("Pool_Account_Proof_Report.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_SETTL_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("formatedValueDate", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("formatedSamaDate", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "claims_summary");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "claims_summary");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "claims_net_amount");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "claims_net_amount");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "list_of_claims");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "list_of_claims");
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"], "FINACLE_UNMATCHED_TRANSACTIONS");
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"], "FINACLE_UNMATCHED_TRANSACTIONS");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_3_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_3_amounts");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_3_amounts1");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_3_amounts1");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_2_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_2_amounts");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_1_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_1_amounts");
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"], "finacle_amounts_details");
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"], "finacle_amounts_details");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "CLAIMS_AMOUNTS");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "CLAIMS_AMOUNTS");
                    break;
                // Same scheme as case 509 against the POS file, with many more subreports.
                // DiffSAMA is the only subreport given three values: P_VALUE_DATE and P_SETTL_DATE
                // both from p1, and P_EVENT_TYPE from p2.
                case 510:
                    this.rd.Load(this.Server.MapPath("Pool_Account_Proof_POS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_SETTL_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("formatedValueDate", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("formatedSamaDate", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "claims_summary");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "claims_summary");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "claims_net_amount");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "claims_net_amount");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "list_of_claims");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "list_of_claims");
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"], "FINACLE_UNMATCHED_TRANSACTIONS");
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"], "FINACLE_UNMATCHED_TRANSACTIONS");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_3_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_3_amounts");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_2_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_2_amounts");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_1_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_1_amounts");
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"], "finacle_amounts_details");
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"], "finacle_amounts_details");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "AFTER_AMOUNTS");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "AFTER_AMOUNTS");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "POS_AREA_1_Duplicate");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "POS_AREA_1_Duplicate");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "POS_AREA_2_Duplicate");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "POS_AREA_2_Duplicate");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "Before_Amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "Before_Amounts");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "Duplicate_Amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "Duplicate_Amounts");
                    this.rd.SetParameterValue("P_SETTL_DATE", Request.QueryString["p1"], "SAMA_AMOUNTS");
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"], "SAMA_AMOUNTS");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "NET_AMOUNT_1");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "NET_AMOUNT_1");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "DiffSAMA");
                    this.rd.SetParameterValue("P_SETTL_DATE", Request.QueryString["p1"], "DiffSAMA");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "DiffSAMA");
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"], "FinacleAmountsPOS");
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"], "FinacleAmountsPOS");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "AREA_1_NET_AMOUNT");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "AREA_1_NET_AMOUNT");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "AREA_2_NET_AMOUNT");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "AREA_2_NET_AMOUNT");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "AREA_3_NET_AMOUNT");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "AREA_3_NET_AMOUNT");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "CLAIMS_AMOUNTS");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "CLAIMS_AMOUNTS");
                    break;
                // Loads the same file as case 509 and sets the same name-value pairs. Only the
                // area_3_amounts1 and area_3_amounts calls appear in swapped order.
                case 511:
                    this.rd.Load(this.Server.MapPath("Pool_Account_Proof_Report.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_SETTL_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("formatedValueDate", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("formatedSamaDate", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "claims_summary");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "claims_summary");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "claims_net_amount");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "claims_net_amount");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "list_of_claims");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "list_of_claims");
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"], "FINACLE_UNMATCHED_TRANSACTIONS");
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"], "FINACLE_UNMATCHED_TRANSACTIONS");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_3_amounts1");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_3_amounts1");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_3_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_3_amounts");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_2_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_2_amounts");
                    this.rd.SetParameterValue("P_VALUE_DATE", Request.QueryString["p1"], "area_1_amounts");
                    this.rd.SetParameterValue("P_EVENT_TYPE", Request.QueryString["p2"], "area_1_amounts");
                    this.rd.SetParameterValue("P_FINACLE_DATE", Request.QueryString["p1"], "finacle_amounts_details");
                    this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p2"], "finacle_amounts_details");
                    this.rd.SetParameterValue("P_ISS_SETTL_DATE", Request.QueryString["p1"], "CLAIMS_AMOUNTS");
                    this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p2"], "CLAIMS_AMOUNTS");
                    break;
                // A second key, p6, decides which file loads, and each choice is a full
                // load-logon-refresh-parameters sequence of its own. "1", "2" and "3" each pick
                // one file. All three take p1 and p2 as the date range, p3 as both P_EVENT_CODE
                // and P_EVENT_ID, and p4 and p5 as the formatted dates. Any other p6 value, or
                // none, matches no inner case, so rd reaches the viewer unloaded.
                case 512:
                    switch (Request.QueryString["p6"]) {
                        case "1":
                            this.rd.Load(this.Server.MapPath("Pool_Account_Proof_ATM_Claims.rpt"));
                            this.rd = this.UpdConnectionInfo(this.rd);
                            this.rd.Refresh();
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"]);
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("formatedFromDate", Request.QueryString["p4"]);
                            this.rd.SetParameterValue("formatedToDate", Request.QueryString["p5"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"], "claims_summary");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"], "claims_summary");
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"], "claims_summary");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"], "claims_net_amount");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"], "claims_net_amount");
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"], "claims_net_amount");
                            break;
                        // Same main parameters as choice "1", but the date range and event code go
                        // to the ClaimPosting and list_of_claims subreports instead of
                        // claims_summary and claims_net_amount.
                        case "2":
                            this.rd.Load(this.Server.MapPath("Pool_Account_Proof_ATM_Claims_Details.rpt"));
                            this.rd = this.UpdConnectionInfo(this.rd);
                            this.rd.Refresh();
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"]);
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("formatedFromDate", Request.QueryString["p4"]);
                            this.rd.SetParameterValue("formatedToDate", Request.QueryString["p5"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"], "ClaimPosting");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"], "ClaimPosting");
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"], "ClaimPosting");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"], "list_of_claims");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"], "list_of_claims");
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"], "list_of_claims");
                            break;
                        // The subreports here take the range as P_FINACLE_DATE_FROM/TO and the
                        // event as P_EVENT_ID, while the main report uses the P_ISS_SETTL_DATE
                        // names. The same p1, p2 and p3 therefore reach both levels under
                        // different names.
                        case "3":
                            this.rd.Load(this.Server.MapPath("Pool_Account_Proof_ATM_UnmatchDetails.rpt"));
                            this.rd = this.UpdConnectionInfo(this.rd);
                            this.rd.Refresh();
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"]);
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("formatedFromDate", Request.QueryString["p4"]);
                            this.rd.SetParameterValue("formatedToDate", Request.QueryString["p5"]);
                            this.rd.SetParameterValue("P_FINACLE_DATE_FROM", Request.QueryString["p1"], "UnmatchedPosting");
                            this.rd.SetParameterValue("P_FINACLE_DATE_TO", Request.QueryString["p2"], "UnmatchedPosting");
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"], "UnmatchedPosting");
                            this.rd.SetParameterValue("P_FINACLE_DATE_FROM", Request.QueryString["p1"], "FINACLE_UNMATCH");
                            this.rd.SetParameterValue("P_FINACLE_DATE_TO", Request.QueryString["p2"], "FINACLE_UNMATCH");
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"], "FINACLE_UNMATCH");
                            break;
                    }
                    break;
                // Mirrors case 512 using the POS files. Besides the file names, the one difference
                // is that p6="3" fills a subreport named Period_Unmatch where case 512 fills
                // FINACLE_UNMATCH.
                case 513:
                    switch (Request.QueryString["p6"]) {
                        case "1":
                            this.rd.Load(this.Server.MapPath("Pool_Account_Proof_POS_Claims.rpt"));
                            this.rd = this.UpdConnectionInfo(this.rd);
                            this.rd.Refresh();
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"]);
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("formatedFromDate", Request.QueryString["p4"]);
                            this.rd.SetParameterValue("formatedToDate", Request.QueryString["p5"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"], "claims_summary");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"], "claims_summary");
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"], "claims_summary");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"], "claims_net_amount");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"], "claims_net_amount");
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"], "claims_net_amount");
                            break;
                        case "2":
                            this.rd.Load(this.Server.MapPath("Pool_Account_Proof_POS_Claims_Details.rpt"));
                            this.rd = this.UpdConnectionInfo(this.rd);
                            this.rd.Refresh();
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"]);
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("formatedFromDate", Request.QueryString["p4"]);
                            this.rd.SetParameterValue("formatedToDate", Request.QueryString["p5"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"], "ClaimPosting");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"], "ClaimPosting");
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"], "ClaimPosting");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"], "list_of_claims");
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"], "list_of_claims");
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"], "list_of_claims");
                            break;
                        case "3":
                            this.rd.Load(this.Server.MapPath("Pool_Account_Proof_POS_UnmatchDetails.rpt"));
                            this.rd = this.UpdConnectionInfo(this.rd);
                            this.rd.Refresh();
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_FROM", Request.QueryString["p1"]);
                            this.rd.SetParameterValue("P_ISS_SETTL_DATE_TO", Request.QueryString["p2"]);
                            this.rd.SetParameterValue("P_EVENT_CODE", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"]);
                            this.rd.SetParameterValue("formatedFromDate", Request.QueryString["p4"]);
                            this.rd.SetParameterValue("formatedToDate", Request.QueryString["p5"]);
                            this.rd.SetParameterValue("P_FINACLE_DATE_FROM", Request.QueryString["p1"], "UnmatchedPosting");
                            this.rd.SetParameterValue("P_FINACLE_DATE_TO", Request.QueryString["p2"], "UnmatchedPosting");
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"], "UnmatchedPosting");
                            this.rd.SetParameterValue("P_FINACLE_DATE_FROM", Request.QueryString["p1"], "Period_Unmatch");
                            this.rd.SetParameterValue("P_FINACLE_DATE_TO", Request.QueryString["p2"], "Period_Unmatch");
                            this.rd.SetParameterValue("P_EVENT_ID", Request.QueryString["p3"], "Period_Unmatch");
                            break;
                    }
                    break;
                // p1 and p2 reach every subreport, under names that differ by subreport. The two
                // permitted-items subreports take P_GROUP_ID and P_CURRENT_USER_ID, while
                // subReport_AssignedUsers takes P_GID and P_CURRENT_UID like the main report.
                // Renaming a parameter in one of them means changing only its own pair of calls.
                case 1049:
                    this.rd.Load(this.Server.MapPath("Group_Details_Report.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_GID", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_GROUP_ID", Request.QueryString["p2"], "subReport_PermittedFunctions");
                    this.rd.SetParameterValue("P_CURRENT_USER_ID", Request.QueryString["p1"], "subReport_PermittedFunctions");
                    this.rd.SetParameterValue("P_GROUP_ID", Request.QueryString["p2"], "subReport_permittedReports");
                    this.rd.SetParameterValue("P_CURRENT_USER_ID", Request.QueryString["p1"], "subReport_permittedReports");
                    this.rd.SetParameterValue("P_GID", Request.QueryString["p2"], "subReport_AssignedUsers");
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p1"], "subReport_AssignedUsers");
                    break;
                // User id from p1, then a from/to date range from p2 and p3, with no session
                // value.
                case 1050:
                    this.rd.Load(this.Server.MapPath("User_Activities_Report.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_USER_ID", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FROM_DATE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_TO_DATE", Request.QueryString["p3"]);
                    break;
                // Three query values in key order: user id, group id and group name. The name is
                // passed as text, so it is not looked up from the id here.
                case 1052:
                    this.rd.Load(this.Server.MapPath("Group_Activity_Report.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_USER_ID", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_GROUP_ID", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_GROUP_NAME", Request.QueryString["p3"]);
                    break;
                // Unlike every other branch, this one reads its optional values into locals before
                // Load, and the literal text "null" becomes a real null. For
                // ?rpt=1051&p1=U&p2=null&p3=D1&p4=null, P_USER_ID and P_TO_DATE get null and
                // P_FROM_DATE gets D1. Equals is case-sensitive, so "NULL" passes through as text.
                // A missing p2, p3 or p4 leaves its local null, and the Equals call throws
                // NullReferenceException.
                case 1051:
                    // Locals declared in a switch section are in scope across the whole switch
                    // block, so no other case can declare another variable named userId, from or
                    // to.
                    string userId = Request.QueryString["p2"];
                    string from = Request.QueryString["p3"];
                    string to = Request.QueryString["p4"];
                    this.rd.Load(this.Server.MapPath("User_Violations_Report.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p1"]);
                    if (userId.Equals("null")) {
                        this.rd.SetParameterValue("P_USER_ID", null);
                    }
                    else {
                        this.rd.SetParameterValue("P_USER_ID", userId);
                    }
                    if (from.Equals("null")) {
                        this.rd.SetParameterValue("P_FROM_DATE", null);
                    }
                    else {
                        this.rd.SetParameterValue("P_FROM_DATE", from);
                    }
                    if (to.Equals("null")) {
                        this.rd.SetParameterValue("P_TO_DATE", null);
                    }
                    else {
                        this.rd.SetParameterValue("P_TO_DATE", to);
                    }
                    break;
                // The settlement date comes from p1 and the user id from p2, both from the query
                // string.
                case 1053:
                    this.rd.Load(this.Server.MapPath("RptDailySettleSummary.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_SETTL_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p2"]);
                    break;
                // Date, terminal id and user id come from p1 to p3, the user id under
                // P_CURRENT_UID.
                case 1054:
                    this.rd.Load(this.Server.MapPath("UnMatchTermRecon.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_term_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_CURRENT_UID", Request.QueryString["p3"]);
                    break;
                // Cases 1055 and 1056 each take a date in p1 and send p2 as P_CURRENT_USER_ID.
                case 1055:
                    this.rd.Load(this.Server.MapPath("RptEJMissing.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_CURRENT_USER_ID", Request.QueryString["p2"]);
                    break;
                case 1056:
                    this.rd.Load(this.Server.MapPath("RptSamaBankLoadStatus.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_date", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_CURRENT_USER_ID", Request.QueryString["p2"]);
                    break;
                // Cases 1057 and 10571 share this mapping, user id p1, from-date p2 and to-date
                // p3, and differ only in the file loaded.
                case 1057:
                    this.rd.Load(this.Server.MapPath("RptGLPostingDetails.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_date_to", Request.QueryString["p3"]);
                    break;
                // Cases 1058, 1059, 1060 and 1064 take the user id in p1 and one date in p2, each
                // against its own file.
                case 1058:
                    this.rd.Load(this.Server.MapPath("RptDailyClaimsAdvancePayment.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    break;
                case 1059:
                    this.rd.Load(this.Server.MapPath("RptDailyClaimsReport.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    break;
                case 1060:
                    this.rd.Load(this.Server.MapPath("RptDailySchemewise.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    break;
                // The same p1 and p2 are set on the main report and again on the Equation and
                // Not_In_Equation subreports through the three-argument overload, three places in
                // all for each value.
                case 1061:
                    this.rd.Load(this.Server.MapPath("RptDailyATMReplenishment.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"], "Equation");
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"], "Equation");
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"], "Not_In_Equation");
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"], "Not_In_Equation");
                    break;
                // User id p1, settlement date p2 and channel p3, all from the query string.
                case 1062:
                    this.rd.Load(this.Server.MapPath("RptDailySettlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_settl_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_channel", Request.QueryString["p3"]);
                    break;
                case 1064:
                    this.rd.Load(this.Server.MapPath("RptMasterCardMDSRecon.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    break;
                // Same two inputs as case 1064, but the user id goes to the lower-case
                // p_current_user_id.
                case 1068:
                    this.rd.Load(this.Server.MapPath("RptATMRecon.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_user_id", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    break;
                // User id p1 and a from/to date range in p2 and p3.
                case 1069:
                    this.rd.Load(this.Server.MapPath("RptFalseReversal.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"]);
                    break;
                // The four values p1 to p4 are set on the main report and on each of the four
                // REPORT_ subreports, so p4, for example, is written to p_type in five places.
                // Case 1071 sets the same four main-report parameters with no subreport calls.
                case 1070:
                    this.rd.Load(this.Server.MapPath("RptTLFBtalSummary.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_type", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"], "REPORT_ACQ_BTL_SUMMARY");
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"], "REPORT_ACQ_BTL_SUMMARY");
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"], "REPORT_ACQ_BTL_SUMMARY");
                    this.rd.SetParameterValue("p_type", Request.QueryString["p4"], "REPORT_ACQ_BTL_SUMMARY");
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"], "REPORT_ACQ_TLF_SUMMARY");
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"], "REPORT_ACQ_TLF_SUMMARY");
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"], "REPORT_ACQ_TLF_SUMMARY");
                    this.rd.SetParameterValue("p_type", Request.QueryString["p4"], "REPORT_ACQ_TLF_SUMMARY");
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"], "REPORT_ISS_BTL_SUMMARY");
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"], "REPORT_ISS_BTL_SUMMARY");
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"], "REPORT_ISS_BTL_SUMMARY");
                    this.rd.SetParameterValue("p_type", Request.QueryString["p4"], "REPORT_ISS_BTL_SUMMARY");
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"], "REPORT_ISS_TLF_SUMMARY");
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"], "REPORT_ISS_TLF_SUMMARY");
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"], "REPORT_ISS_TLF_SUMMARY");
                    this.rd.SetParameterValue("p_type", Request.QueryString["p4"], "REPORT_ISS_TLF_SUMMARY");
                    break;
                case 1071:
                    this.rd.Load(this.Server.MapPath("RptTlfBtalDetails.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_from_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_to_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_type", Request.QueryString["p4"]);
                    break;
                // User id p1 and a replenishment from/to range in p2 and p3.
                case 1072:
                    this.rd.Load(this.Server.MapPath("RptReplMissing.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_repl_from_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_repl_to_date", Request.QueryString["p3"]);
                    break;
                // Keys p1 to p8 map in order: user id, flag, recon code, card number, terminal id,
                // RRN, then a from/to date pair. Absent keys arrive as null.
                case 8100:
                    this.rd.Load(this.Server.MapPath("TransactionDetailsRpt.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FLAG", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_ReCode", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_CardNo", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("P_TerminalID", Request.QueryString["p5"]);
                    this.rd.SetParameterValue("P_RRN", Request.QueryString["p6"]);
                    this.rd.SetParameterValue("P_FromDate", Request.QueryString["p7"]);
                    this.rd.SetParameterValue("P_ToDate", Request.QueryString["p8"]);
                    break;
                // Cases 1001 to 1014, together with 9001, 9002 and 10011, 10012, all take P_DATE
                // from p1. They differ in which extra values follow: product, currency, file
                // number, card type, product id, file name or amount.
                case 1001:
                    this.rd.Load(this.Server.MapPath("VISA_Settlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_PRODUCT", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_CURR", Request.QueryString["p3"]);
                    break;
                case 1002:
                    this.rd.Load(this.Server.MapPath("SPAN_Settlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    break;
                case 1003:
                    this.rd.Load(this.Server.MapPath("VISA_Settlement_Summary.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    break;
                case 1004:
                    this.rd.Load(this.Server.MapPath("MADAClaims.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_DATE_1", Request.QueryString["p2"]);
                    break;
                case 950:
                    this.rd.Load(this.Server.MapPath("RptDepTxnExe.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_USERNAME", Request.QueryString["p1"]);
                    break;
                // Parameter names carry no p_ prefix here: UserID from the session, then Channel,
                // DateRange and Product from p1 to p3. DateRange is a single string, so any
                // from/to split is left to the report.
                case 9000:
                    this.rd.Load(this.Server.MapPath("RptCSSSettlement_GLPosting.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("UserID", Session["uid"].ToString());
                    this.rd.SetParameterValue("Channel", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("DateRange", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("Product", Request.QueryString["p3"]);
                    break;
                case 9001:
                    this.rd.Load(this.Server.MapPath("GCC_Settlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    break;
                case 9002:
                    this.rd.Load(this.Server.MapPath("GCC_Settlement_POS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    break;
                case 1005:
                    this.rd.Load(this.Server.MapPath("MADA_MonthlySettlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    break;
                case 1007:
                    this.rd.Load(this.Server.MapPath("CS_MCSummary.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FILE_NUMBER", Request.QueryString["p2"]);
                    break;
                case 1008:
                    this.rd.Load(this.Server.MapPath("MCBS_Summary.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    break;
                case 1009:
                    this.rd.Load(this.Server.MapPath("MCBS_Settlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_PRODUCT", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_RC_CODE", Request.QueryString["p3"]);
                    break;
                case 1010:
                    this.rd.Load(this.Server.MapPath("MADA_MonthlySummary.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    // p2 to p4 become file number, file name and amount, each passed as raw text
                    // after the date.
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    break;
                case 1011:
                    this.rd.Load(this.Server.MapPath("MADA_DGN_Settlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_PRD_ID", Request.QueryString["p2"]);
                    break;
                case 1012:
                    this.rd.Load(this.Server.MapPath("MADA_MS_NetSummary.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FILE_NUMBER", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_FILE_NAME", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_AMOUNT", Request.QueryString["p4"]);
                    break;
                case 1013:
                    this.rd.Load(this.Server.MapPath("CS_CTSummary_M.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FILE_NUMBER", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_CARD_TYPE", Request.QueryString["p3"]);
                    break;
                case 1014:
                    this.rd.Load(this.Server.MapPath("CS_CTSummary_Q.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FILE_NUMBER", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_CARD_TYPE", Request.QueryString["p3"]);
                    break;
                // Same keys and parameter names as case 1, including p7 for the to-date and p8 for
                // the match result, against a different file. Case 1016 is the matching copy of
                // case 2.
                case 1015:
                    this.rd.Load(this.Server.MapPath("RptNonMatchRecon_C6.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("P_RC_CODE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_RE_CODE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_From_RECON_DATE", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_To_RECON_DATE", Request.QueryString["p7"]);
                    this.rd.SetParameterValue("p_tran_type", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_channel", Request.QueryString["p5"]);
                    this.rd.SetParameterValue("p_event", Request.QueryString["p6"]);
                    this.rd.SetParameterValue("p_match_result", Request.QueryString["p8"]);
                    break;
                case 1016:
                    this.rd.Load(this.Server.MapPath("RptNonMatchTran_C6.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_CURRENT_UID", Session["uid"].ToString());
                    this.rd.SetParameterValue("P_RC_CODE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_RE_CODE", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_From_RECON_DATE", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_To_RECON_DATE", Request.QueryString["p7"]);
                    this.rd.SetParameterValue("p_tran_type", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("p_channel", Request.QueryString["p5"]);
                    this.rd.SetParameterValue("p_event", Request.QueryString["p6"]);
                    break;
                // Settlement date from p1 and P_FIN_FLAG from p2, with no user id.
                case 1017:
                    this.rd.Load(this.Server.MapPath("RptVISA_INCTF.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_SETTL_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_FIN_FLAG", Request.QueryString["p2"]);
                    break;
                // Cases 10430, 10431 and 10432 share this mapping: channel p1, event p2, date p3
                // and user id p4. Case 10433 reads only p1, p3 and p4 and sets no p_event_id, so
                // p2 is ignored there.
                case 10430:
                    this.rd.Load(this.Server.MapPath("ReconSummary_General.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_channel_id", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_event_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p4"]);
                    break;
                case 10431:
                    this.rd.Load(this.Server.MapPath("ReconSummary_Finacle.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_channel_id", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_event_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p4"]);
                    break;
                case 10432:
                    this.rd.Load(this.Server.MapPath("ReconSummary_AMEX.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_channel_id", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_event_id", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p4"]);
                    break;
                case 10433:
                    this.rd.Load(this.Server.MapPath("ReconSummary_MDS.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_channel_id", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p4"]);
                    break;
                case 10571:
                    this.rd.Load(this.Server.MapPath("RptGLPostingDetailsRepl.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("p_current_uid", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("p_date", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("p_date_to", Request.QueryString["p3"]);
                    break;
                // Cases 10011 and 10012 share five parameters, from date in p1 to channel name in
                // p5, and differ only in the file loaded.
                case 10011:
                    this.rd.Load(this.Server.MapPath("CS_Settlement.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_PRODUCT", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_CURR", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_RC_CODE", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("P_CHANNEL_NAME", Request.QueryString["p5"]);
                    break;
                case 10012:
                    this.rd.Load(this.Server.MapPath("CS_Settlement_Fees.rpt"));
                    this.rd = this.UpdConnectionInfo(this.rd);
                    this.rd.Refresh();
                    this.rd.SetParameterValue("P_DATE", Request.QueryString["p1"]);
                    this.rd.SetParameterValue("P_PRODUCT", Request.QueryString["p2"]);
                    this.rd.SetParameterValue("P_CURR", Request.QueryString["p3"]);
                    this.rd.SetParameterValue("P_RC_CODE", Request.QueryString["p4"]);
                    this.rd.SetParameterValue("P_CHANNEL_NAME", Request.QueryString["p5"]);
                    break;
            }
            DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBServer"]);
            DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBServerA"]);
            DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBUser"]);
            DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBUserA"]);
            DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBPass"]);
            DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBPassA"]);
            // Runs after the switch even when no branch loaded a file, so the viewer always
            // receives rd. The viewer renders later in the page lifecycle, by which point all
            // parameters above are in place.
            this.CrystalReportViewer1.ReportSource = this.rd;
        }
        
        /// <summary>
        /// Left empty: report loading and binding are complete in Page_Init, before this stage.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
        }
        
        /// <summary>
        /// Runs after the response has been rendered, when the viewer no longer needs its source.
        /// rd is closed before it is disposed, and the viewer that references it is disposed after
        /// that. GC.Collect then forces a full garbage collection on each request that reaches this
        /// page.
        /// </summary>
        protected void Page_Unload(object sender, System.EventArgs e) {
            this.rd.Close();
            this.rd.Dispose();
            this.CrystalReportViewer1.Dispose();
            System.GC.Collect();
        }
        
        /// <summary>
        /// Points every table of rpt and of each of its subreports at a single server and account,
        /// refreshes rpt and returns the same instance it was given. The caller's rd =
        /// UpdConnectionInfo(rd) therefore keeps the same object. Server, user and password come
        /// from the DBServer, DBUser and DBPass app settings, each passed through
        /// DecryptLibrary.DecryptData before use.
        /// </summary>
        public CrystalDecisions.CrystalReports.Engine.ReportDocument UpdConnectionInfo(CrystalDecisions.CrystalReports.Engine.ReportDocument rpt) {
            CrystalDecisions.CrystalReports.Engine.Database db = rpt.Database;
            CrystalDecisions.CrystalReports.Engine.Tables tables = db.Tables;
            CrystalDecisions.CrystalReports.Engine.Table table;
            CrystalDecisions.Shared.TableLogOnInfo logOnInfo;
            // One ConnectionInfo instance is built and assigned to every table below, in the main
            // report and the subreports alike, so all of them get the same server, user id and
            // password.
            CrystalDecisions.Shared.ConnectionInfo connectionInfo = new CrystalDecisions.Shared.ConnectionInfo();
            string server = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBServer"]);
            string userName = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBUser"]);
            string password = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBPass"]);
            connectionInfo.ServerName = server;
            connectionInfo.Password = password;
            connectionInfo.UserID = userName;
            // For each table the current TableLogOnInfo is read, only its ConnectionInfo is
            // replaced, and ApplyLogOnInfo hands it back to the table, so the table's other logon
            // details stay as they were. TestConnectivity is then called for that table before
            // moving to the next.
            for (int t = 0; (t < tables.Count); t = (t + 1)) {
                table = tables[t];
                logOnInfo = table.LogOnInfo;
                logOnInfo.ConnectionInfo = connectionInfo;
                table.ApplyLogOnInfo(logOnInfo);
                table.TestConnectivity();
            }
            CrystalDecisions.CrystalReports.Engine.ReportDocument subdoc;
            // Subreports have their own Database and Tables, which the loop above does not reach.
            // Each subreport listed in rpt.Subreports is opened by name with OpenSubreport and
            // given the same per-table treatment. A report with no subreports skips this loop.
            for (int i = 0; (i < rpt.Subreports.Count); i = (i + 1)) {
                subdoc = rpt.OpenSubreport(rpt.Subreports[i].Name);
                db = subdoc.Database;
                tables = db.Tables;
                for (int j = 0; (j < tables.Count); j = (j + 1)) {
                    table = tables[j];
                    logOnInfo = table.LogOnInfo;
                    logOnInfo.ConnectionInfo = connectionInfo;
                    table.ApplyLogOnInfo(logOnInfo);
                    table.TestConnectivity();
                }
            }
            // Refreshes once every logon is applied. Page_Init refreshes again afterwards and only
            // then sets parameters, so nothing set by callers is cleared by this refresh.
            rpt.Refresh();
            return rpt;
        }
    }
}
