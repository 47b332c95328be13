<?xml version="1.0" encoding="utf-8"?>
<!-- The installation status report (FinishPageModel/MaintenanceToolFinishPageModel.DisplayResultsinHtml): the status
     XML of the option tree (XmlTreeModel.SaveAsXmlRawData: /Product/OptionSet with its Options and Components) as an
     HTML page written beside the log folder; each option and component with its status and the status image the
     page saved to Images\ (Success.png, Aborted.png, Failed.png). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" encoding="utf-8"/>

  <xsl:template match="/">
    <html>
      <head>
        <title><xsl:value-of select="/*/@name"/> - Status</title>
      </head>
      <body>
        <h2><xsl:value-of select="/*/@name"/><xsl:text> </xsl:text><xsl:value-of select="/*/@version"/></h2>
        <h3><xsl:value-of select="/*/OptionSet/@name"/></h3>
        <table border="1" cellpadding="4" cellspacing="0">
          <tr>
            <th>Name</th>
            <th>Version</th>
            <th>Status</th>
            <th>Message</th>
          </tr>
          <xsl:apply-templates select="//Option | //Component"/>
        </table>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Option | Component">
    <tr>
      <td>
        <xsl:if test="self::Component">
          <xsl:attribute name="style">padding-left:2em</xsl:attribute>
        </xsl:if>
        <xsl:value-of select="@name"/>
      </td>
      <td><xsl:value-of select="@version"/></td>
      <td>
        <xsl:if test="@status = 'Success' or @status = 'Aborted' or @status = 'Failed'">
          <img src="Images/{@status}.png" alt="{@status}"/>
          <xsl:text> </xsl:text>
        </xsl:if>
        <xsl:value-of select="@status"/>
      </td>
      <td><xsl:value-of select="@statusMessge"/></td>
    </tr>
  </xsl:template>
</xsl:stylesheet>
